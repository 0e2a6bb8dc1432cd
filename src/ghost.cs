/*
 * Ghost enemy that carries a box above its head and drifts toward the player at speed on each axis
 * separately, so a diagonal path is about 1.41 times faster. Each frame it snaps the box back to
 * local (0, 3, 0) with no velocity. Once the box's root is no longer this ghost, as after the
 * player reparents it, the ghost bursts and destroys itself.
 */
using UnityEngine;

//幽霊の敵
public class ghost : MonoBehaviour
{
    public GameObject player, box,damage;
    public float speed = 1;
    Rigidbody rb, box_rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        box_rb = box.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        //上下で移動
        if(player.transform.position.y < transform.position.y)
        {
            rb.velocity = new Vector3(0, -speed, 0);
        }else if(player.transform.position.y > transform.position.y)
        {
            rb.velocity = new Vector3(0, speed, 0);
        }
        //左右による移動
        if(player.transform.position.x < transform.position.x)
        {
            rb.velocity = new Vector3(-speed, rb.velocity.y, 0);
        }
        else if(player.transform.position.x > transform.position.x)
        {
            rb.velocity = new Vector3(speed, rb.velocity.y, 0);
        }
        //箱から取られたとき
        if(box.transform.root != transform)
        {
            var spark = Instantiate(damage);
            spark.transform.position = this.transform.position;
            Destroy(spark, 1f);
            Destroy(this.gameObject);
        }else
        {
            //箱を探す　スムーズじゃない
            box.transform.localPosition = new Vector3(0, 3, 0);
            box_rb.velocity = new Vector3(0, 0, 0);
        }
    }
}
