using UnityEngine;

/// <summary>
/// This pushes constantly along local down, by the frame's time, so the push does not depend on the
/// frame rate. The z pin keeps it on the 2D plane.
/// </summary>
public class sord : MonoBehaviour
{
    public float power = 1f;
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
        // 垂直に移動させるようz軸を固定
        this.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        // 地面に垂直に移動するよう相対
        rb.AddRelativeForce(power * Time.deltaTime * Vector3.down, ForceMode.Impulse);
    }
}
