/*
 * Runs a timed wait, walk, attack and jump cycle for a cat boss on the z = 0 plane, with two
 * attack objects and a dash impulse toward the player while attacking. With isTrueBoss off, the
 * mode is forced to walk once the first interval passes. Damage comes through trigger contacts
 * with Box-tagged colliders, and zero health loads the TITLE scene.
 */
using UnityEngine;

// シーン遷移に記述
using UnityEngine.SceneManagement;
// テキスト表示
using UnityEngine.UI;

public class Boss_Cat_See1 : MonoBehaviour
{
    // 再形成用のstats
    public bool isTrueBoss = true;
    public float speed = 1;
    public float jump = 3;
    public float dash = 3;
    public float dist = 1;
    public float time_interval = 2;
    public int health = 3;
    // ダメージ時のオブジェクト
    public GameObject damage;
    // テキスト表示
    public Text scoreText;
    // 現在の行動パターン
    public int Mode = 0;
    // 視界オブジェクト
    public GameObject face;
    // 攻撃オブジェクト
    public GameObject attack_obj;
    public GameObject attack_obj1;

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

        // trueBossなら行動パターン制御(それ以外は移動のみ)
        if (tmp_time > time_interval)
        {
            // tmp_time resets only in this branch. With isTrueBoss off it keeps growing, so after
            // the first interval Mode is set to 1 every frame; before that, Mode keeps its
            // starting value.
            if (isTrueBoss)
            {
                tmp_time = 0;
                // 攻撃中なら待機
                if (Mode == 2)
                {
                    Mode = 0;
                }
                // プレイヤーが上なら
                else if (player.transform.position.y - transform.position.y > 10)
                {
                    // The height check comes before the distance check, so a player more than 10
                    // units above always triggers a jump.
                    Mode = 3;
                }
                // 近づくと攻撃
                else if (Vector3.Distance(player.transform.position, transform.position) < dist)
                {
                    // Only reached when the player is within dist, which defaults to 1.
                    Mode = 2;
                }
                // 歩き
                else Mode = 1;
            }
            else Mode = 1;
        }

        // 行動パターン決定
        if (Mode == 0)
        {
            this.wait();
        }
        else if (Mode == 1)
        {
            this.walk();
        }
        else if (Mode == 2)
        {
            this.attack();
        }
        else if (Mode == 3)
        {
            this.jumping();
        }

    }
    // 待機
    private void wait()
    {
        attack_obj.SetActive(false);
        attack_obj1.SetActive(false);
        face.transform.LookAt(player.transform);
        this.transform.LookAt(player.transform);
        this.transform.eulerAngles = new Vector3(0f, this.transform.eulerAngles.y, 0f);
    }

    // 歩行
    private void walk()
    {
        attack_obj.SetActive(false);
        attack_obj1.SetActive(false);
        // x velocity is proportional to the x gap to the player, y velocity is kept for gravity,
        // and z velocity is zeroed.
        rb.velocity = new Vector3(speed * (player.transform.position.x - transform.position.x), rb.velocity.y, 0f);
        this.transform.LookAt(player.transform);
        this.transform.eulerAngles = new Vector3(30f, this.transform.eulerAngles.y, 0f);
        face.transform.LookAt(player.transform);
    }
    // 攻撃
    private void attack()
    {
        // Both attack objects are shown only in mode 2; the other modes hide them.
        attack_obj.SetActive(true);
        attack_obj1.SetActive(true);
        // The dash pushes toward the player, along the line to the player's position, so it adds
        // no torque. It is scaled by the frame's time, so it does not grow with the frame rate.
        rb.AddForceAtPosition(dash * Time.deltaTime * (player.transform.position - transform.position).normalized, player.transform.position, ForceMode.Impulse);
    }

    // ジャンプ
    private void jumping()
    {
        attack_obj.SetActive(false);
        attack_obj1.SetActive(false);
        // Setting velocity every frame gives a steady climb at jump units per second until the
        // next choice.
        rb.velocity = new Vector3(0f, jump, 0f);
    }
    /// <summary>
    /// Hits are counted on trigger contact, so a Box-tagged collider must meet one of this object's
    /// triggers rather than collide with it.
    /// </summary>
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Box")
        {
            health -= 1;
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            // The effect lasts 1.5 seconds. At 0 health the boss is removed and TITLE loads.
            Destroy(tmp_dmg, 1.5f);
            if (health <= 0)
            {
                Destroy(this.gameObject);
                SceneManager.LoadScene("TITLE");
            }
        }
    }
}
