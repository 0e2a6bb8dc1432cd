/*
 * Drives a flying boss that is pulled toward the player's x and a target height every frame. Every
 * time_interval seconds it draws a random action: an extra pull, a pair of blocks, or a pair of
 * ghosts. The height target rises to the player's y whenever the player is above it, and by 5 with
 * each box hit. Box triggers cost one health, and zero health loads the TITLE scene.
 */
using UnityEngine;

// シーン遷移に記述
using UnityEngine.SceneManagement;
// テキスト表示
using UnityEngine.UI;


public class Ghost_BOSS : MonoBehaviour
{
    // 移動力
    public float height = 20;
    public float speed = 20;

    // 行動間隔
    public float time_interval = 0.5f;

    // hp
    public int health = 10;
    public Text scoreText;

    // 行動パターン
    public int mode;

    // 攻撃オブジェクト
    public GameObject block;
    public GameObject ghost;
    public GameObject spown;
    public GameObject spown1;
    public GameObject damage;
    public GameObject mant;
    // プレイヤー
    private GameObject player;

    // 物理挙動
    private Rigidbody rb;
    // 行動感覚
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
        scoreText.text = "BOSS: " + health.ToString();
        Move();
        tmp_time += Time.deltaTime;
        // 行動感覚が目標値を超えたら
        if (tmp_time > time_interval)
        {
            // 行動パターン
            int tmp = Random.Range(0, 100);
            tmp_time = 0;
            // ランダム由来
            if (tmp < 5)
            {
                // tmp ranges from 0 to 99, so values 0 to 4 give a 5 percent chance of ghosts.
                mode = 2;
                // mant is widened to 200 on x for both attack actions and set back to 100 for
                // plain movement.
                mant.transform.localScale = new Vector3(200f, 100f, 100f);
            }
            else if (tmp < 50)
            {
                // Values 5 to 49 give a 45 percent chance of blocks.
                mode = 1;
                mant.transform.localScale = new Vector3(200f, 100f, 100f);
            }
            else
            {
                mode = 0;
                mant.transform.localScale = new Vector3(100f, 100f, 100f);
            }
            
            // Mode 0 only adds a second pull this frame, on top of the one at the start of Update.
            if (mode == 0) Move();
            else if (mode == 1) Spown();
            else Ghost();
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // 箱が当たった時
        if (collision.gameObject.tag == "Box")
        {
            // hpを削る
            health -= 1;
            // Each hit lifts the hover target by 5 units.
            height += 5f;
            // ダメージオブジェクト生成
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            Destroy(tmp_dmg, 1.5f);
            // 0になったらシーン遷移
            if (health <= 0)
            {
                Destroy(this.gameObject);
                SceneManager.LoadScene("TITLE");
            }
        }
    }

    // 移動
    private void Move()
    {
        // The impulse grows with the gap. At speed 20 and a 0.02 second frame, an x gap of 5 gives
        // an impulse of 2 along x.
        rb.AddForce(speed * Time.deltaTime * (player.transform.position.x - transform.position.x), speed * Time.deltaTime * (height - transform.position.y), 0f, ForceMode.Impulse);
        if (player.transform.position.y > height) height = player.transform.position.y;
    }

    // 攻撃
    private void Spown()
    {
        // Blocks are spawned as children of the spawn points and removed after 60 seconds; the
        // ghosts below have no timer.
        Destroy(Instantiate<GameObject>(block, spown.transform), 60f);
        Destroy(Instantiate<GameObject>(block, spown1.transform), 60f);
    }
    // 攻撃
    private void Ghost()
    {
        Instantiate<GameObject>(ghost, spown.transform);
        Instantiate<GameObject>(ghost, spown1.transform);
    }
}
