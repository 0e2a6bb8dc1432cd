/*
 * Turret enemy that turns to face the player every frame and fires a bullet from the muzzle once
 * more than attack_time seconds have built up. It reads the player's charge Level every frame so
 * that a Box hit can check it: a Level 3 throw destroys the turret at once, and any other hit
 * costs one health.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//砲台
public class Enemy_Cannon : MonoBehaviour
{
    public int health = 5;
    public float speed = 1000;
    /// <summary>
    /// Assigned in the editor, but never read.
    /// </summary>
    public GameObject all;
    int level;
    public GameObject damage;
    public GameObject dead_damage;
    public GameObject bullet;
    public float attack_time = 1.0f;
    GameObject player;
    public Transform muzzle;
    float tmp_time;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        level = player.GetComponent<player_control>().Level;
        //大砲がプレイヤーを方向く
        this.transform.LookAt(player.transform);
        //大砲が弾を撃つ
        tmp_time += Time.deltaTime;
        // The timer goes back to zero rather than having attack_time subtracted, so any time past
        // the limit is dropped and shots come slightly slower than attack_time.
        if(tmp_time > attack_time)
        {
            var spark = Instantiate(bullet);
            Vector3 v = this.gameObject.transform.forward * speed;
            spark.GetComponent<Rigidbody>().AddForce(v);
            spark.transform.position = muzzle.position;
            tmp_time = 0.0f;
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Box")
        {
            // With health 5, four hits bring it down to 1 and the fifth destroys it.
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
