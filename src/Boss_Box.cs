using UnityEngine;
using UnityEngine.SceneManagement;

//箱を倒す
public class Boss_Box : MonoBehaviour
{
    /// <summary>
    /// Boss hit points. A box hit takes 1, or 3 while the player's Level is 3. At 0 or below the
    /// boss is destroyed and the TITLE scene loads.
    /// </summary>
    public int health = 10;
    public float speed = 1.0f;
    public float jump = 10.0f;
    public float jump_dist = 10.0f;
    /// <summary>
    /// Half-width of the arena on x. A jump made beyond +wall or -wall also pushes the boss back
    /// toward the centre.
    /// </summary>
    public float wall = 44.0f;
    public AudioClip sound_jump;
    public AudioClip sound_attack;
    public int mode;
    /// <summary>
    /// Declared but never read.
    /// </summary>
    float sec;
    public GameObject face;
    public GameObject damage;
    public GameObject dead;
    GameObject player;
    Rigidbody rb;
    private AudioSource audioSource;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        // The whole body turns toward the player every frame. Move then flattens the tilt so only
        // the y rotation remains.
        transform.LookAt(player.transform);
        // Acts only while near the ground and not rising, so the boss does not take a new jump or
        // walk order in mid-air, nor jump again on the frames before it leaves the ground.
        if (transform.position.y < 0.5f && rb.velocity.y <= 0.0f)
        {
            // The box is looked up by tag every frame. If no object tagged "Box" exists, this
            // throws.
            if (Vector3.Distance(transform.position,player.transform.position) < jump_dist || Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Box").transform.position) < jump_dist)
            {
                Jump();
            }
            else
            {
                Move();
            }
        }
    }

    //箱を見つめながら箱に近づく（x軸のみ）
    void Move()
    {
        face.transform.LookAt(player.transform);
        transform.eulerAngles = new Vector3(0.0f, transform.eulerAngles.y, 0.0f);
        if (transform.position.x < player.transform.position.x)
        {
            rb.velocity = new Vector3(speed, 0.0f, 0.0f);
        }
        else
        {
            rb.velocity = new Vector3(-speed, 0.0f, 0.0f);
        }
    }
    //真上に飛び上がる
    void Jump()
    {
        // Jump speed is the same upward launch every time, set once. Landing again under y 0.5
        // allows the next one.
        rb.velocity = new Vector3(rb.velocity.x, jump, rb.velocity.z);
        audioSource.PlayOneShot(sound_jump);
        if (transform.position.x > wall)
        {
            rb.velocity = new Vector3(-jump, jump, rb.velocity.z);
        }else if(transform.position.x < -wall)
        {
            rb.velocity = new Vector3(jump, jump, rb.velocity.z);
        }
    }
    /// <summary>
    /// Each box hit also triggers a jump, so the boss keeps bouncing while it is being hit.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        //箱に当たったら
        if (collision.transform.tag == "Box")
        {
            //プレイヤーのレベルを確認
            if(player.GetComponent<player_control>().Level == 3)
            {
            //箱を大砲にしていたら
                health -= 3; //大ダメージ
            }else
            {
                health -= 1;            
                var spark = Instantiate(damage);
                spark.transform.position = this.transform.position;
                Destroy(spark, 1f);
            }
            // With health 10 this takes ten normal hits, or four level-3 hits (10, 7, 4, 1, -2).
            if (health <= 0)
            {
                // The death effect is never destroyed here, unlike the damage spark.
                var spark = Instantiate(dead);      
                spark.transform.position = this.transform.position;
                Destroy(this.gameObject);
                // Killing the boss ends the stage by returning to the title screen.
                SceneManager.LoadScene("TITLE");
            }
            Jump();
        }
    }
    //攻撃を終える
    void OnCollisionExit(Collision collision)
    {
        // Plays whenever any contact ends, including leaving the floor on a jump.
        audioSource.PlayOneShot(sound_attack);
    }

}
