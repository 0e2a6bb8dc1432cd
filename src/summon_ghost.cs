/*
 * Chases the player with a velocity proportional to the gap between them, and dies on a Box hit,
 * leaving a short damage effect.
 */
using UnityEngine;

public class summon_ghost : MonoBehaviour
{
    public float speed = 1;
    public GameObject damage;
    private GameObject player;
    private Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // At speed 1, a ghost 3 units away moves at 3 units per second, slowing as it closes in.
        rb.velocity = (speed * (player.transform.position - this.transform.position));
    }
    private void OnCollisionEnter(Collision collision)
    {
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
