using UnityEngine;

/// <summary>
/// Every frame sets the joint's maxDistance from the linked switch, so the arm stays retracted for
/// as long as the switch reports on.
/// </summary>
public class Arm_Controller : MonoBehaviour
{
    // オン時のspring距離
    public float spring_on = 1;
    // オフ時のspring距離
    public float spring_off = 30;

    // switchオブジェクト
    public GameObject swit;
    // SpringJoint
    private SpringJoint joint;

    // Start is called before the first frame update
    void Start()
    {
        // This needs a SpringJoint on the same object; without one, every Update throws.
        joint = GetComponent<SpringJoint>();
    }

    // Update is called once per frame
    void Update()
    {
        // switchオブジェクトのオンを確認
        if (swit.GetComponent<Arm_Switch>().isOn) joint.maxDistance = spring_on;
        else joint.maxDistance = spring_off;
    }
}
