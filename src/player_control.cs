/*
 * Drives the player from WASD, Space and both mouse buttons: walking, a held jump, aiming, picking
 * up the nearest Box, charging it through Levels 1 to 3 under slowed time, and throwing it. Each
 * frame starts from default aim values, then the held keys overwrite them in the order W, S, D, A,
 * so a later key wins on the values it sets. Level is public state: Enemy_Cannon, Enemy_chase and
 * Boss_Box read it to scale box damage, and box_controller2 resets it to 0 on impact. The class
 * also shows HP, takes enemy hits and reloads the stage on death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class player_control : MonoBehaviour
{
    public int health = 10;
    public float speed = 0.1f, jump = 1.0f;
    public string scene_name = "Stage1";
    public float box_chase_speed = 2.0f;
    public float num_sound_walk = 1;
    float walk_sound;
    public float dmg_jump = 1;
    /// <summary>
    /// body_y and looking_x are not reset each frame, so the last facing and the sign of the last
    /// horizontal direction carry over when no key is held.
    /// </summary>
    int body_y = 90, looking_x = 2, looking_y = 2;
    public float chase = 1.0f;
    public float target_rotate = 100; //プレイヤーの視線方向の三次元変化最大角度
    /// <summary>
    /// Throw speed: power_min, except power_max once the charge reaches Level 3; it goes back to
    /// power_min on release.
    /// </summary>
    float power = 10f;
    public float power_min = 10f, power_max = 50f;
    /// <summary>
    /// Local offset of the carried box and hands from the player. W raises it, S lowers it, and D
    /// or A moves it to the facing side.
    /// </summary>
    float box_vec_x = 2, box_vec_y = 1.5f;
    /// <summary>
    /// dist is the pickup range, measured from a point 1.5 above the player. slip is the force of
    /// the first step. slow is the timeScale while charging.
    /// </summary>
    public float dist = 2, slip = 1, slow = 0.5f;
    /// <summary>
    /// Charge seconds needed for Level 2 and Level 3.
    /// </summary>
    public int charge_timing2 = 2, charge_timing3 = 5;
    /// <summary>
    /// Seconds Space has been held in the current jump. Lift is applied only below 0.5. Release
    /// sets 1.0, and only OnTriggerStay with Space held puts it back to 0.
    /// </summary>
    private float space_time_count;
    /// <summary>
    /// sound_flag allows step sounds once a trigger has been touched and is cleared by Space.
    /// sound_flag2 lets the charge sound play once, on entering Level 2.
    /// </summary>
    bool sound_flag, sound_flag2;
    int body_x;
    [ColorUsage(false, true)] public Color color0;
    [ColorUsage(false, true)] public Color color1;
    [ColorUsage(false, true)] public Color color2;
    [ColorUsage(false, true)] public Color color3;
    public AudioClip sound_walk;
    public AudioClip sound_jump;
    public AudioClip sound_catch;
    public AudioClip sound_charge;
    public AudioClip sound_shoot1;
    public AudioClip sound_shoot2;
    public AudioClip sound_shoot3;
    public AudioClip sound_damage;
    public Text scoreText;
    public GameObject body;
    public GameObject neck;

    public GameObject looking;
    public GameObject damage, dead;
    public GameObject obj_level2, obj_level3, hands;
    /// <summary>
    /// True while the box is parented to the player with its collider off.
    /// </summary>
    bool carry;
    float power_x, power_y, charge_time;
    /// <summary>
    /// 0 means no charge; 1 to 3 are charge tiers. It stays at its thrown value after release until
    /// something sets it back to 0.
    /// </summary>
    public int Level;
    Rigidbody rb;
    /// <summary>
    /// Set at right click to the nearest Box and kept after a throw; r is that box's renderer.
    /// </summary>
    GameObject box;
    Vector3 near_pos, this_pos;
    MeshRenderer r;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        scene_name = SceneManager.GetActiveScene().name;
        // A charge cut short by death or a scene load leaves time slowed, so each stage starts at
        // normal speed.
        Time.timeScale = 1;
        power = power_min;
        space_time_count = 0.0f;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //進行方向を向く
        //進む
        body_x = 0;
        looking_y = 2;
        // looking_x is ±2, so this gives ±power toward the last facing. With power 10 and
        // looking_x -2, the result is -10.
        power_x = power * looking_x * 0.5f;
        power_y = 0;
        box_vec_y = 1.5f;
        box_vec_x = looking_x;
        box_vec_y = 1.5f;
        //HP信述
        scoreText.text = "HP: " + health.ToString();
        
        //レベル２ならば
        if(Level == 2)
        {
            obj_level2.SetActive(true);
            GameObject nearEnemy = serchTag(gameObject, "Enemy");
            if(nearEnemy != null)
            {
                near_pos = nearEnemy.transform.position;
                obj_level2.transform.position = near_pos;
                //箱を敵の方向へ向かわす
                this_pos = box.gameObject.transform.position;
                box.GetComponent<Rigidbody>().AddForce(box_chase_speed * Time.deltaTime * (chase * (near_pos - this_pos) / Vector3.Distance(near_pos, this_pos)), ForceMode.Impulse);
            }
        }else
        {
            obj_level2.SetActive(false);
        }
        //higher
        if(Input.GetKey(KeyCode.W))
        {
            looking_y = 5;
            power_x = 0;
            power_y = power;
            box_vec_x = 0;
            box_vec_y = 4;
        }
        if(Input.GetKey(KeyCode.S))
        {
            looking_y = -2;
            power_x = 0;
            power_y = -power;
            box_vec_x = 0;
            box_vec_y = -0.6f;
        }
        // Walking uses Translate and bypasses physics. It is skipped while carrying with the left
        // button held, so charging roots the player in place. A step sound plays every
        // num_sound_walk seconds of holding.
        if(Input.GetKey(KeyCode.D))
        {
            walk_sound += Time.deltaTime;
            if(walk_sound > num_sound_walk && sound_flag)
            {
                //歩く音
                audioSource.PlayOneShot(sound_walk);
                walk_sound = 0f;
            }
            if(!(carry && Input.GetMouseButton(0)))
            {
            transform.Translate(speed * Time.deltaTime, 0, 0);
            }
            
            body_x = -30;
            body_y = -80;
            looking_x = 2;
            power_x = power;
            box_vec_x = 2;
        }
        //踏み込みアドオン
        if(Input.GetKeyDown(KeyCode.D))
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            rb.AddForce(slip, 0, 0);
        }
        if(Input.GetKey(KeyCode.A))
        {
            walk_sound += Time.deltaTime;
            if(walk_sound > num_sound_walk && sound_flag)
            {
                //歩く音
                audioSource.PlayOneShot(sound_walk);
                walk_sound = 0f;
            }
            if(!(carry && Input.GetMouseButton(0)))
            {
            transform.Translate(-speed * Time.deltaTime, 0, 0);
            }
            body_x = -30;
            body_y = 80;
            looking_x = -2;
            power_x = -power;
            box_vec_x = -2;
        }
        //踏み込みアドオン
        if(Input.GetKeyDown(KeyCode.A))
        {
            rb.velocity = new Vector3(0, rb.velocity.y, 0);
            rb.AddForce(-slip, 0, 0);
        }
        //jump
        if(Input.GetKey(KeyCode.Space))
        {
            space_time_count += Time.deltaTime;sound_flag = false;
            if(space_time_count < 0.5f)
            {
                rb.velocity = new Vector3(0, jump, 0);
                looking_y = 2;
            }
        }
        if(Input.GetKeyUp(KeyCode.Space))
        {
            space_time_count = 1.0f;
        }

        // Box and hands are placed at the aim offset every frame, so the held box follows W, S, D
        // and A at once.
        if(carry)
        {
            //箱を持つならば
            //左クリックで動く箱を操作
            //動く箱の場所調整
            box.transform.localPosition = new Vector3(box_vec_x, box_vec_y, 0);
            //手の位置調整
            hands.transform.localPosition = new Vector3(box_vec_x, box_vec_y, 0);
            // deltaTime is scaled by timeScale, and dividing by slow brings it back to real time.
            // With slow 0.5, a 0.02 s real frame gives 0.01, and 0.01 / 0.5 = 0.02, so Level 2
            // comes after about 2 real seconds and Level 3 after about 5. The box children 0, 1
            // and 2 switch on in turn and stay on until release.
            if (Input.GetMouseButton(0))
            {
                //時間を加算
                charge_time += Time.deltaTime / slow;
                         
                //一定時間でさらに上昇する
                if(charge_time > charge_timing3)
                {
                    Level = 3;
                    power = power_max;
                    box.transform.GetChild(2).gameObject.SetActive(true);
                    r.material.SetColor("_EmissionColor", color3);
                }else if(charge_time > charge_timing2)
                {
                    //レベル２のチャージ音
                    if(sound_flag2)
                    {
                        audioSource.PlayOneShot(sound_charge);
                    }
                    sound_flag2 = false;

                    Level = 2;
                    box.transform.GetChild(1).gameObject.SetActive(true);
                    r.material.SetColor("_EmissionColor", color2);
                }else
                {
                    sound_flag2 = true;
                    Level = 1;
                    box.transform.GetChild(0).gameObject.SetActive(true);
                    r.material.SetColor("_EmissionColor", color1);
                }
            }

            //ボタンを押したらチャージ開始
            if(Input.GetMouseButtonDown(0))
            {
                //時間をゆっくり
                Time.timeScale = slow;
            }
            // power_x and power_y were computed at the top of this frame, before power is reset,
            // so the throw keeps the charged speed. With Level 3, power_max 50 and facing right,
            // the throw velocity is (50, 0, 0).
            if (Input.GetMouseButtonUp(0))
            {
                //レベル初期化
                for(int i = 0; i < 3; i++)
                {
                box.transform.GetChild(i).gameObject.SetActive(false);
                }
                //パワー最小
                power = power_min;
                Time.timeScale = 1;
                //チャージタイム初期化
                charge_time = 0;
                //コライダー有効にする
                box.GetComponent<BoxCollider>().enabled = true;
                //親調整（解除）
                box.gameObject.transform.parent = null;
                box.GetComponent<Rigidbody>().velocity = new Vector3(power_x, power_y, 0);
                carry = false;
                if (Level == 3)
                {
                    audioSource.PlayOneShot(sound_shoot3);
                }else if(Level == 2)
                {
                    audioSource.PlayOneShot(sound_shoot2);
                }else if(Level == 1)
                {
                    audioSource.PlayOneShot(sound_shoot1);
                }
            }
        }else
        {
            // Right click resets Level and recolors the nearest Box even when it is out of reach;
            // only a box within dist is parented and picked up.
            hands.transform.localPosition = new Vector3(0f, 1.3f, 0f);
            if (Input.GetMouseButtonDown(1))
            {
                audioSource.PlayOneShot(sound_catch);
                Level = 0;
                box = serchTag(this.gameObject, "Box");
                r = box.GetComponent<MeshRenderer>();
                r.material.EnableKeyword("_EMISSION");
                r.material.SetColor("_EmissionColor", color0);
                
                if (Vector3.Distance(transform.position + new Vector3(0, 1.5f, 0), box.transform.position) < dist)
                {
                    //コライダーを無効にする
                    box.GetComponent<BoxCollider>().enabled = false;
                    carry = true;
                    //親調整
                    box.gameObject.transform.parent = gameObject.transform;
                }
            }
        }

        // Each frame closes 20% of the remaining angle, so turning from 0 to 80 moves 16 degrees
        // on the first frame. The body's z tilt is held at 10.
        float angleX = Mathf.LerpAngle(body.transform.eulerAngles.x, body_x, 0.2f);
        float angleY = Mathf.LerpAngle(body.transform.eulerAngles.y, body_y, 0.2f);
        //体の方向を変える自然に
        body.transform.eulerAngles = new Vector3(angleX, angleY, 10);

        //視線の移動
        looking.transform.localPosition = new Vector3(looking_x, looking_y, -1f);

        // The neck turns 10% of the way toward the look target each frame.
        float turnSpeed = 0.1f;
        Quaternion targetRotation = Quaternion.LookRotation(looking.transform.position - neck.transform.position);
        neck.transform.rotation = Quaternion.Slerp(neck.transform.rotation, targetRotation, turnSpeed);
    
        //レベル３の時、表示
        if(Level == 3 && carry)
        {
        obj_level3.SetActive(true);
        obj_level3.transform.position = box.transform.position;
        if(power_x == 0)
        {
            if(power_y > 0)
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            }else
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
            }
        }else if(power_y == 0)
        {
            if(power_x > 0)
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }else
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
        }else if(power_x > 0)
        {
            if(power_y > 0)
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, 45f);
            }else
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, -45);
            }
        }else
        {
            if(power_y > 0)
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, 135);
            }else
            {
                obj_level3.transform.localEulerAngles = new Vector3(0f, 0f, -135);
            }
        }
        }else
        {
            obj_level3.SetActive(false);
        }
    }
    
    /// <summary>
    /// Any trigger contact counts as ground: it re-enables step sounds and, while Space is held,
    /// restarts the jump timer.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        sound_flag = true;
        if(Input.GetKey(KeyCode.Space))
        {
            space_time_count = 0;
        }
    }
    //敵に当たったらダメージを受ける
    void OnCollisionEnter(Collision collision)
    {
        // Health is checked before it is lowered, so starting at 10, ten hits bring it to 0 and
        // the eleventh kills and reloads the current scene.
        if(collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "Enemy_Attack")
        {
            if(health < 1)
            {
                var spark = Instantiate(dead);
                spark.transform.position = this.transform.position;
                spark.transform.rotation = this.transform.rotation;
                Destroy(this.gameObject);
                SceneManager.LoadScene(scene_name); //任意のシーン名を入力
            }
            else
            {
                //ダメージ音
                audioSource.PlayOneShot(sound_damage);
                health -= 1;            
                // Each hit sets the velocity to a straight upward bounce of dmg_jump, and
                // horizontal motion is lost.
                rb.velocity = new Vector3(0, dmg_jump, 0);
                var spark = Instantiate(damage);
                spark.transform.position = this.transform.position;
                Destroy(spark, 1f);
            }
        }
    }
    /// <summary>
    /// Leaving a surface while Space is held is treated as a jump and plays the jump sound.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {
        if(Input.GetKey(KeyCode.Space))
        {
            audioSource.PlayOneShot(sound_jump);
        }
    }
    //タグで分けたゲームオブジェクトから近くのものを探す
    private GameObject serchTag(GameObject nowObj,string tagName)
    {
        // Same nearest-by-tag scan as in box_controler: a nearDis of zero means none kept yet, and
        // with no matches the method returns null.
        float tmpDis = 0; //距離用一時変数
        float nearDis = 0;  /// 最も近いオブジェクトの距離
        GameObject targetObj = null;  /// オブジェクト

        // タグ指定されたオブジェクトを取得
        foreach(GameObject obj in GameObject.FindGameObjectsWithTag(tagName))
        {
            //オブジェクトと自分との距離を取得
            tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position);
            //一時変数のデータが現在保持してのデータか、保持データがない場合は距離が近いため
            //データを更新する
            if(nearDis == 0 || nearDis > tmpDis)
            {
                // オブジェクトに近い距離を格納
                nearDis = tmpDis;
                //オブジェクト情報を更新
                targetObj = obj;
            }
        }
        return targetObj;
    }
}
