/*
 * Drives a boss body that turns to a random quarter-turn heading every change_sec seconds. While
 * it faces heading index 3, it launches either a box or an attack object once per interval. Update
 * owns the timer, the target heading and the fire flag, and OnCollisionEnter handles damage and
 * death from Box-tagged hits.
 */
using UnityEngine;

public class Boss1_body : MonoBehaviour
{
    // hp
    public int health = 3;

    // 音楽
    public AudioClip sound_move;
    public AudioClip sound_attack;
    public AudioClip sound_box;
    private AudioSource audioSource;
    
    // 攻撃と設置オブジェクト
    public GameObject attack;
    public GameObject box;
    // 出現場所
    public GameObject attack_pos;

    // 行動順番時間
    public float change_sec = 1f;

    // 断片
    public float lerpValue = 0.5f;

    // 体力時攻撃速度
    public float attack_speed = 1f;

    // 攻撃設置区分
    public float box_range = 0.5f;

    // ダメージとダメージ時のオブジェクト
    public GameObject damage;
    public GameObject dead;

    // カウント用
    private float sec = 0f;
    private int facing = 0;
    private bool flag = false;

    // 体二つのために必要
    private Quaternion main_rotate;
    private Quaternion now_rotate;


    // スタート時の音用
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // 回転制御
    void Update()
    {
        sec += Time.deltaTime;
        // The rotation set at the end of Update sits lerpValue of the way from the target heading
        // back toward this current rotation. With 0.5, each frame closes half of the remaining
        // gap, so the turn eases in over several frames.
        now_rotate = transform.rotation;
        // 一定時間経過で回転
        if (sec > change_sec)
        {
            flag = false;
            // Truncation turns the random float into a quarter-turn index. For example, 2.7
            // becomes 2, which gives a 180 degree yaw on the next line.
            facing = (int)Random.Range(0f, 4f);
            main_rotate = Quaternion.Euler(0, facing * 90, 0);
            audioSource.PlayOneShot(sound_move);
            // リセット
            sec = 0f;
        }
        // 攻撃か箱が出現
        if (facing == 3 && sec > change_sec / 2f && !flag)
        {
            GameObject tmp_obj;
            // ランダム由来
            if (Random.Range(0f, 1f) < box_range)
            {
                tmp_obj = Instantiate(box);
                audioSource.PlayOneShot(sound_box);
            }
            else
            {
                tmp_obj = Instantiate(attack);
                audioSource.PlayOneShot(sound_attack);
            }
            // 攻撃を生成 攻撃箇所は注意
            tmp_obj.transform.position = attack_pos.transform.position;
            // Pushes the spawned object toward negative x with attack_speed, in a single force
            // call.
            tmp_obj.GetComponent<Rigidbody>().AddForce(-attack_speed, 0f, 0f);
            // Setting the flag makes the spawn run only once per interval, at its midpoint; it is
            // cleared when the next heading is drawn.
            flag = true;
        }

        // 断片で回転
        transform.rotation = Quaternion.Lerp(main_rotate, now_rotate, lerpValue);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        // 箱が当たった時
        if (collision.gameObject.tag == "Box")
        {
            // hpを削る
            health -= 1;
            // 0になったら破壊
            if (health < 1 || GameObject.FindGameObjectWithTag("Player").GetComponent<player_control>().Level == 3)
            {
                // This branch runs when health drops below 1, or when the player is at Level 3,
                // where one box hit is enough. Starting from 3 health, the third hit lands here.
                GameObject tmp_dmg;
                tmp_dmg = Instantiate<GameObject>(dead);
                tmp_dmg.transform.position = this.transform.position;
                Destroy(tmp_dmg, 1f);

                Destroy(this.gameObject);
            }
            // ひびが入り
            else
            {
                GameObject tmp_dmg;
                tmp_dmg = Instantiate<GameObject>(damage);
                tmp_dmg.transform.position = this.transform.position;
                Destroy(tmp_dmg, 1f);
            }
        }
    }
}
