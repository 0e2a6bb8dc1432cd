/*
 * Runs a turret that faces the player and fires a bullet from the muzzle every interval seconds. A
 * Box hit destroys its whole body.
 */
using UnityEngine;

public class Shot1 : MonoBehaviour
{
    // 弾
    public GameObject bullet;
    // 砲口
    public GameObject muzzle;
    // 砲台体
    public GameObject all;
    // ダメージオブジェクト
    public GameObject damage;
    // 弾速
    public float speed = 1000f;
    // 発射間隔
    public float interval = 2;
    // 弾の持続時間
    public float delay = 3;
    // 砲台の向きを指定
    public bool look;
    // プレイヤー
    private GameObject player;
    // ランダム間隔
    private float rand;
    // 時間管理
    private float time;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Starting the timer at a random point makes the first shot come sooner. With interval 2
        // and rand 0.5, the first shot comes after 1.5 seconds.
        rand = Random.RandomRange(0f, interval);
        time = rand;
    }

    // Update is called once per frame
    void Update()
    {
        // 時間加算
        time += Time.deltaTime;
        this.transform.LookAt(player.transform);
        // 体がブレないように制御
        if (!look)
        {
            // Without look, only the local yaw is kept, so the body turns but does not tilt.
            this.transform.localEulerAngles = new Vector3(0f, this.transform.localEulerAngles.y, 0f);
        }

        // 発射間隔に達したら
        if (time > interval)
        {
            // 弾を生成・発射
            GameObject tmp_bullet;
            tmp_bullet = Instantiate(bullet, muzzle.transform);
            Vector3 baseVec = this.gameObject.transform.forward * speed;
            // Unparenting stops the bullet from following the turret's later turns.
            tmp_bullet.transform.parent = null;
            // The force is the turret's forward direction times speed, applied once; the bullet is
            // removed after delay seconds.
            tmp_bullet.GetComponent<Rigidbody>().AddForce(baseVec);
            // 一定時間後に弾を消す
            Destroy(tmp_bullet, delay);
            // 発射管理を時間を管理
            time = 0f;
        }
    }

    // 接触時
    private void OnCollisionEnter(Collision collision)
    {
        // 接触オブジェクトが箱の場合のみ
        if (collision.gameObject.tag == "Box")
        {
            // ダメージオブジェクト生成
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            Destroy(tmp_dmg, 1.5f);

            // ダメージを受けて消える
            Destroy(all.gameObject);
        }
    }
}
