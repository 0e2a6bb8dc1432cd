/*
 * Drives a cat boss on the z = 0 plane. Every time_interval seconds it chooses a mode, and it acts
 * that mode out every frame in between: wait, walk, attack or jump. The choice follows a fixed
 * order: after an attack it always waits; otherwise it jumps if the player is more than 10 units
 * higher, attacks if the player is within dist, and walks in every other case. Box collisions cost
 * one health, and zero health loads the TITLE scene.
 */
using UnityEngine;

// シーン遷移に記述
using UnityEngine.SceneManagement;
// テキスト表示
using UnityEngine.UI;

public class Boss_Cat_See : MonoBehaviour
{
    // 再形成時の移動力
    public float speed = 1;
    // 再形成時のジャンプ力
    public float jump = 3;
    // 再形成時のダメージ計算距離
    public float dist = 1;
    // 行動パターンの感覚時間
    public float time_interval = 2;
    // 体力
    public int health = 3;
    // ダメージ時のオブジェクト
    public GameObject damage;
    // テキスト表示
    public Text scoreText;
    // 行動パターン
    public int Mode = 0;
    // 顔オブジェクト
    public GameObject face;
    // 攻撃オブジェクト
    public GameObject attack_obj;

    // プレイヤー
    private GameObject player;
    // 物理挙動
    private Rigidbody rb;
    // 行動感覚時間
    private float tmp_time = 0;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // hp表示
        scoreText.text = "BOSS: " + health.ToString();
        // 時間加算
        tmp_time += Time.deltaTime;
        // z軸位置固定
        this.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);

        // 行動間隔
        if (tmp_time > time_interval)
        {
            // Only Mode changes inside this block; the matching action below runs every frame
            // until the next choice.
            tmp_time = 0;
            // 攻撃状態なら待機
            if (Mode == 2)
            {
                // Forcing a wait after each attack means an attack lasts at most one interval.
                Mode = 0;
            }
            // 指定以上高いならジャンプ
            else if (player.transform.position.y - transform.position.y > 10)
            {
                Mode = 3;
            }
            // 近づくと攻撃
            else if (Vector3.Distance(player.transform.position, transform.position) < dist)
            {
                Mode = 2;
            }
            // 歩き
            else Mode = 1;
        }

        // 行動決定
        if (Mode == 0)
        {
            wait();
        }
        else if (Mode == 1)
        {
            // Walking sets x velocity to speed times the x gap, so at speed 1 a gap of 4 gives 4
            // units per second, slowing as the boss closes in; y velocity is left to gravity.
            walk();
        }
        else if (Mode == 2)
        {
            attack();
        }
        else if (Mode == 3)
        {
            // jumping overwrites the velocity every frame for the whole interval, so the body
            // rises at a constant jump speed with no x motion.
            jumping();
        }

    }

    // 待機
    private void wait()
    {
        this.attack_obj.SetActive(false);
        face.transform.LookAt(player.transform);
        this.transform.LookAt(player.transform);
        // Keeping only the yaw stands the body upright while it faces the player; walk tilts it 30
        // degrees on x instead.
        this.transform.eulerAngles = new Vector3(0f, this.transform.eulerAngles.y, 0f);
    }

    // 歩行
    private void walk()
    {
        // 攻撃オブジェクト確認
        this.attack_obj.SetActive(false);
        // 移動量
        rb.velocity = new Vector3(speed * (player.transform.position.x - transform.position.x), rb.velocity.y, 0f);
        // プレイヤーを見て移動
        this.transform.LookAt(player.transform);
        // 正面を向くよう修正
        this.transform.eulerAngles = new Vector3(30f, this.transform.eulerAngles.y, 0f);
        face.transform.LookAt(player.transform);
    }

    // 攻撃
    private void attack()
    {
        // Only attack turns attack_obj on; every other mode turns it off.
        attack_obj.SetActive(true);
    }

    // ジャンプ
    private void jumping()
    {
        this.attack_obj.SetActive(false);
        // 上に上昇
        rb.velocity = new Vector3(0f, jump, 0f);
    }

    // 接触時イベント
    private void OnCollisionEnter(Collision collision)
    {
        // 接触オブジェクトが箱なら
        if (collision.gameObject.tag == "Box")
        {
            // hpを減らす
            health -= 1;

            // ダメージオブジェクト生成
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            // The effect is removed after 1.5 seconds. From 3 health, the third hit destroys the
            // boss.
            Destroy(tmp_dmg, 1.5f);

            // hpが0なら
            if (health <= 0)
            {
                // 破壊してゲームクリア
                Destroy(this.gameObject);
                SceneManager.LoadScene("TITLE");
            }
        }
    }
}
