/*
 * When a Box stops touching this block, the block is destroyed and a damage effect is spawned
 * where the block was.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class tower_block : MonoBehaviour
{
    public GameObject damage;
    void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag == "Box")
        {
            Destroy(this.gameObject);
            var spark = Instantiate(damage);
            spark.transform.position = this.transform.position;
            Destroy(this.gameObject);
        }
    }
}
