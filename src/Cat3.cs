/*
 * Patrols with ramped turns like the other walkers, and picks up the first Box-tagged object it
 * touches, carrying it have_pos_y above itself. While carried, the box is untagged, so it no
 * longer counts as a box. A second Box hit retags the carried object, spawns a damage effect and
 * destroys the cat.
 */
using UnityEngine;

public class Cat3 : MonoBehaviour
{
    public float speed = 1;
    public float dist = 5;
    public float have_pos_y = 5;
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
    private bool Having = false;
    private GameObject have;
    private Animator animator;
    void Start()
    {
        animator = anime_obj.GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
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
            anime = 2;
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

        // 移動制御
        rb.velocity = new Vector3(now_speed, rb.velocity.y, 0f);
        // 方向制御
        this.transform.eulerAngles = new Vector3(0f, now_speed * -90 / Mathf.Abs(speed), 0f);
        // 運んでいるなら物の位置を固定
        if (Having)
        {
            // Repositioning the box and zeroing its velocity every frame holds it in place against
            // physics.
            have.transform.position = this.transform.position + new Vector3(0f, have_pos_y, 0f);
            have.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
            // This is set after the Animator call, so the next frame's move reads 3, even though
            // anime is set to 1 or 2 earlier in each frame.
            anime = 3;
        }
    }

    // 接触時イベント
    private void OnCollisionEnter(Collision collision)
    {
        // 往復中なら切り替えて制御
        reverse = true;
        // Any contact flips the target direction and starts a turn.
        speed = -speed;

        // ダメージオブジェクト生成・ダメージを受ける
        if (collision.gameObject.tag == "Box")
        {
            // 箱を運んでいるなら破壊
            if (Having)
            {
                // Restoring the tag lets the dropped box cause box hits again once the cat is
                // gone.
                have.tag = "Box";
                GameObject tmp_dmg;
                tmp_dmg = Instantiate<GameObject>(damage);
                tmp_dmg.transform.position = this.transform.position;
                Destroy(tmp_dmg, 1.5f);

                Destroy(this.gameObject);
            }
            // 運んでいないなら運ぶ
            else
            {
                have = collision.gameObject;
                Having = true;
                // Untagging keeps the carried box from causing box hits on other objects, and on
                // this cat.
                have.tag = "Untagged";
            }
        }
    }
}
