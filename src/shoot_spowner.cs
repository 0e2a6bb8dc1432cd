using UnityEngine;

/// <summary>
/// This spawns a box as a child of the muzzle every speed seconds. The field named speed is the
/// interval, not a velocity.
/// </summary>
public class shoot_spowner : MonoBehaviour
{
    // 箱
    public GameObject box;
    // 砲口
    public GameObject muzzle;
    // 発射間隔
    public float speed = 2f;
    // 待機時間
    private float time_count;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // 待機時間を加算
        time_count += Time.deltaTime;
        // 待機時間が発射間隔を超えたら
        if (time_count > speed)
        {
            // 発射
            Instantiate(box, muzzle.transform);
            // 待機時間リセット
            time_count = 0f;
        }
    }
}
