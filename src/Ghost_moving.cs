using UnityEngine;

/// <summary>
/// The ghost stays kinematic until the player passes it on the right, and then it is released to
/// physics.
/// </summary>
public class Ghost_moving : MonoBehaviour
{
    // 力加え力
    public float speed = 100;

    // プレイヤー
    private GameObject player;
    // 物理挙動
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
        // プレイヤーとの位置関係
        if (player.transform.position.x > this.transform.position.x)
        {
            // The ghost is never set back to kinematic, so once the player has passed it stays
            // physical.
            rb.isKinematic = false;
        }
    }

    // 接触時
    private void OnCollisionStay(Collision collision)
    {
        // 力加える
        rb.AddForceAtPosition(speed * Vector3.forward, player.transform.position);
    }
}
