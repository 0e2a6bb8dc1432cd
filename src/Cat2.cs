/*
 * Patrols with ramped turns within dist of its starting x. It dashes at dash speed when the player
 * is within dist2 and lies ahead in the current direction. The anime value drives the Animator's
 * move parameter. Any collision starts a turn, and a Box-tagged one destroys the enemy.
 */
using UnityEngine;

public class Cat2 : MonoBehaviour
{
    public float speed = 1;
    public float dist = 5;
    public float dist2 = 5;
    public float dash = 5;
    public int anime = 1;
    private GameObject player;
    public GameObject damage;
    public GameObject anime_obj;
    private Rigidbody rb;
    private Transform dead_trans;
    private float now_speed;
    public bool reverse = false;
    private float first_x;
    public float step = 1f;
    private Animator animator;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Update sets move from anime at the top of the frame, so the Animator shows the value
        // chosen the frame before.
        animator = anime_obj.GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        now_speed = speed;
        first_x = this.transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // 移動アニメーション制御
        animator.SetInteger("move", anime);

        // 移動範囲制限
        if (this.transform.position.x < first_x - dist)
        {
            reverse = true;
            speed = Mathf.Abs(speed);
        }
        else if (this.transform.position.x > first_x + dist)
        {
            reverse = true;
            speed = - Mathf.Abs(speed);
        }

        if (reverse)
        {
            // 3 marks both turning and dashing.
            anime = 3;
            // 方向転換中
            if (speed < 0)
            {
                if (now_speed <= speed) reverse = false;
                else now_speed -= step;
            }
            else if (speed > 0)
            {
                if (now_speed >= speed) reverse = false;
                else now_speed += step;
            }
        }
        else anime = 1;

        // プレイヤー確認
        if (Vector3.Distance(player.transform.position, transform.position) < dist2)
        {
            // 方向が左かつプレイヤーが左
            if (speed > 0f && transform.position.x < player.transform.position.x)
            {
                // The dash sets now_speed directly and ends any turn. The yaw below is scaled by
                // speed, so dash 5 with speed 1 gives -450 degrees, the same heading as -90.
                now_speed = dash;
                anime = 3;
                reverse = false;
            }
            // 方向が右かつプレイヤーが右
            else if (speed < 0f && transform.position.x > player.transform.position.x)
            {
                // Mirror case: the enemy is heading toward -x with the player on that side.
                now_speed = -dash;
                anime = 3;
                reverse = false;
            }
        }

        // 移動制御
        rb.velocity = new Vector3(now_speed, rb.velocity.y, 0f);
        // 方向制御
        this.transform.eulerAngles = new Vector3(0f, now_speed * -90 / Mathf.Abs(speed), 0f);
    }

    // 接触時イベント
    private void OnCollisionEnter(Collision collision)
    {
        // 往復中なら切り替えて制御
        reverse = true;
        // Flipping speed on any contact, including with the player, starts a ramped turn on the
        // next frame.
        speed = -speed;

        // ダメージオブジェクト生成・ダメージを受ける
        if (collision.gameObject.tag == "Box")
        {
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            Destroy(tmp_dmg, 1.5f);

            Destroy(this.gameObject);
        }
    }
}
