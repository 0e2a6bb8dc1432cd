/*
 * Patrols an enemy back and forth within dist of its starting x, easing its velocity through each
 * turn by step per frame instead of flipping it at once. Any collision also starts a turn, and a
 * Box-tagged one destroys the enemy and leaves a damage effect.
 */
using UnityEngine;

public class Cat1 : MonoBehaviour
{

    public float speed = 1;
    public float dist = 5;
    public int anime = 1;
    private GameObject player;
    public GameObject damage;
    private Rigidbody rb;
    private Transform dead_trans;
    private float now_speed;
    public bool reverse = false;
    private float first_x;
    public float step = 1f;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody>();
        now_speed = speed;
        first_x = this.transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // 移動範囲制限
        if (this.transform.position.x < first_x - dist)
        {
            reverse = true;
            // speed holds the target direction, while now_speed is the velocity actually applied,
            // and it chases speed below.
            speed = Mathf.Abs(speed);
        }
        else if (this.transform.position.x > first_x + dist)
        {
            reverse = true;
            speed = - Mathf.Abs(speed);
        }

        if (reverse)
        {
            // anime reads 2 during a turn and 1 otherwise.
            anime = 2;
            // 方向転換中
            if (speed < 0)
            {
                // Example, going from now_speed 1 to speed -1 with step 1: it becomes 0, then -1,
                // and on the next frame the turn ends.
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
    }

    // 接触時イベント
    private void OnCollisionEnter(Collision collision)
    {
        // 往復中なら切り替えて制御
        reverse = true;
        // Every collision flips the target direction, not only box hits.
        speed = -speed;

        // ダメージオブジェクト生成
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
