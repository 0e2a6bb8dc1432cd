/*
 * Runs a boss face through three modes held in mode: idle tracking of the player, a three-second
 * laugh while it tilts, then a volley of bullet_num shots before it goes idle again. The sec timer
 * is shared by the laugh and the volley and is reset between them. Box collisions lower health,
 * which scoreText shows every frame, and reaching zero loads the TITLE scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Boss1_face : MonoBehaviour
{
    private GameObject player;
    // hp
    public int health = 30;
    public Text scoreText;

    // 断片用
    private Transform startPosition;
    private float step;

    // 首回転
    public float change_rotate = 10f;
    // ダメージ時・死亡時のオブジェクト
    public GameObject damage;
    public GameObject dead;

    // 行動管理
    public int mode;
    // 音
    public AudioClip sound_laugh;
    // 攻撃と音
    public AudioClip sound_attack;
    public GameObject attack;
    public Transform attack_pos;

    // エフェクト
    public GameObject eye;

    // 行動制御
    private float sec = 0f;
    // 攻撃速度
    public float attack_speed = 10f;
    // 攻撃時間
    public float attack_time = 1f;
    //攻撃時弾数
    public int bullet_num = 3;
    // 現状弾数
    private float count = 0f;
    // 見る速度
    private float see_speed = 0.001f;
    
    // 笑う音がなるか管理
    private bool laugh_flag = true;

    // 音
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player");
        // This stores the transform reference, not a snapshot, so Wait slerps from the current
        // rotation each frame.
        startPosition = transform;
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = "BOSS: " + health.ToString();
        if (mode == 1)
        {
            // laugh_flag limits the laugh clip to the first frame of mode 1; it is rearmed when
            // the laugh ends.
            if (laugh_flag) audioSource.PlayOneShot(sound_laugh);
            laugh_flag = false;
            sec += Time.deltaTime;
            if (sec > 3f)
            {
                laugh_flag = true;
                mode = 2;
                sec = 0f;
            }
            else Change();
            
        }
        else if (mode == 2)
        {
            Shot();
            // count only grows in Shot. With bullet_num 3, the face fires three times, hides the
            // eye and goes idle.
            if (count >= bullet_num)
            {
                eye.SetActive(false);
                mode = 0;
                count = 0f;
            }
        }
        else
        {
            Wait();
            // The int overload of Random.Range excludes 300, so this gives a 1 in 300 chance per
            // frame of starting the laugh.
            if (Random.Range(0, 300) < 1f) mode = 1;
        }
    }

    private void Wait()
    {
        int tmp = Random.Range(0, 2);
        // step is never reset, so the turn toward the player keeps growing stronger; at see_speed
        // 0.001 it rises by 0.001 per second.
        step += see_speed * Time.deltaTime;
        this.transform.rotation = Quaternion.Slerp(startPosition.rotation, Quaternion.LookRotation((player.transform.position - startPosition.position).normalized), step);
    }

    private void Change()
    {
        transform.Rotate(new Vector3(-change_rotate, 0f, 0f));
    }

    private void Shot()
    {
        eye.SetActive(true);
        transform.LookAt(player.transform);
        sec += Time.deltaTime;
        // At attack_time 1, a shot leaves about once a second while mode 2 lasts.
        if (sec > attack_time)
        {
            audioSource.PlayOneShot(sound_attack);
            GameObject tmp_attack = GameObject.Instantiate(attack);
            tmp_attack.transform.position = attack_pos.transform.position;
            tmp_attack.GetComponent<Rigidbody>().AddForce(-attack_speed, 0f, 0f);
            sec = 0f;
            count += 1;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Box")
        {
            // パワーアップ時は3倍ダメージ
            if (player.GetComponent<player_control>().Level == 3) health -= 3;
            else
            {
                health -= 1;
                GameObject tmp_dmg;
                tmp_dmg = Instantiate<GameObject>(damage);
                tmp_dmg.transform.position = this.transform.position;
                Destroy(tmp_dmg, 1f);
            }
            if (health <= 0)
            {
                GameObject tmp_dmg;
                tmp_dmg = Instantiate<GameObject>(dead);
                tmp_dmg.transform.position = this.transform.position;

                Destroy(this.gameObject);
                SceneManager.LoadScene("TITLE");
            }
        }
    }
}
