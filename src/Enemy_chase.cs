/*
 * NavMesh enemy pinned to z 0 that walks toward the player while within distance and stands still
 * otherwise. After its rigidbody has slept long enough it flips into a retreat mode that steers
 * away from the player, and it flips back the same way. A Box hit kills it outright if it has seen
 * the player reach Level 3, and otherwise costs one health.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy_chase : MonoBehaviour
{
    public int health = 1;
    public float distance = 20;
    public float speed = 2;
    public GameObject damage;
    public GameObject dead_damage;
    GameObject player;
    Vector3 player_pos;
    Vector3 this_pos;
    NavMeshAgent agent;
    Rigidbody rb;
    int attack_level;
    /// <summary>
    /// Last player Level of 1 or more. A later Level 0 is not copied, so after a Level 3 throw that
    /// is then reset to 0, a Box hit still kills outright.
    /// </summary>
    int level;
    int sleep_count;
    bool back;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        player_pos = player.transform.position;
        agent = GetComponent<NavMeshAgent>();
        agent.destination = player_pos;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        attack_level = player.GetComponent<player_control>().Level;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        if(rb.IsSleeping())
        {
            // sleep_count counts sleeping frames and is not cleared while the body is awake, so
            // the mode flips once sleeping frames total more than 60.
            if(sleep_count > 60)
            {
            back = !back;
            sleep_count = 0;
            }else
            {
                sleep_count++;
            }
        }
        //箱のレベルを写し取る
        if(attack_level >= 1)
        {
            level = attack_level;
        }
        player_pos = player.transform.position;
        this_pos = gameObject.transform.position;
        if(back)
        {
            // Mirror of the player through this position. With this at (0,0,0) and the player at
            // (5,0,0), the destination becomes (-5,0,0).
            agent.destination = 2 * this_pos - player_pos;
        }else
        {
            agent.destination = player_pos;
        }
        //一定距離に近づいたらたたかう
        if (Vector3.Distance(player_pos, this_pos) > distance)
        {
            agent.speed = 0;
        }
        else
        {
            //プレイヤーを追いかける
            agent.speed = speed;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Box")
        {
            if(health <= 1 || level == 3)
            {
                Destroy(this.gameObject);
                var spark = Instantiate(dead_damage);
                spark.transform.position = this.transform.position;
                Destroy(spark, 0.5f);
            }
            else
            {
                health -= 1;            
                var spark = Instantiate(damage);
                spark.transform.position = this.transform.position;
                Destroy(spark, 0.5f);
            }
        }
    }
}
