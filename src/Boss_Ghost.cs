/*
 * Poses a ghost boss each frame: the test flag picks an attack pose, with the arm aimed at the
 * player, or a fixed waiting pose. Afterwards the face turns toward the player but keeps only its
 * yaw, so it never tilts.
 */
using UnityEngine;

public class Boss_Ghost : MonoBehaviour
{
    public bool test;
    public GameObject player;
    public GameObject arm;
    public GameObject hand;
    public GameObject face;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        if (test)
        {
            Magic();
        }else
        {
            Wait();
        }
        face.transform.LookAt(player.transform);
        face.transform.localEulerAngles = new Vector3(0, face.transform.localEulerAngles.y, 0);
    }

    //待機状態
    void Wait()
    {
        // World-space angles, so the waiting pose stays the same however the body is turned.
        arm.transform.eulerAngles = new Vector3(0, 0, 110);
        hand.transform.eulerAngles = new Vector3(0, 0, 180);
    }

    //魔法攻撃
    void Magic()
    {
        arm.transform.LookAt(player.transform);
        hand.transform.localEulerAngles = new Vector3(0, 0, 0);
    }
}
