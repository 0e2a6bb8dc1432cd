/*
 * Once the box touches an Enemy, it destroys that enemy. For the next time seconds it then steers
 * at power toward the nearest remaining Enemy each frame, and after that it stops dead. serchTag
 * finds the closest tagged object by a linear scan.
 */
using UnityEngine;

//役立たず
public class box_controler : MonoBehaviour
{
    public float time;
    bool attack;
    public float power = 100.0f;
    Rigidbody rb;
    float attack_time;
    GameObject nearObj;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(attack)
        {
            attack_time += Time.deltaTime;
            nearObj = serchTag(gameObject, "Enemy");
            //敵の場所に移動する
            if(nearObj != null)
            {
                // Offset times power over distance is a vector of length power. An enemy 5 units
                // away with power 100 gives 5 × 20 = 100. With no Enemy left, the last velocity
                // stays until the timer runs out.
                rb.velocity = (nearObj.transform.position - transform.position) * (power / Vector3.Distance(transform.position, nearObj.transform.position));
            }
        }
        if(attack_time > time)
        {
            attack = false;
            attack_time = 0;
            rb.velocity = new Vector3(0, 0, 0);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            //敵を倒す
            Destroy(collision.gameObject);
            attack = true;
        }
    }
    //タグを元に近くのオブジェクトを探索する
    private GameObject serchTag(GameObject nowObj,string tagName)
    {
        // A nearDis of zero stands for none kept yet, so an object at exactly zero distance gets
        // replaced by the next one found. With no tagged objects the method returns null.
        float tmpDis = 0; //距離用一時変数
        float nearDis = 0;  /// 最も近いオブジェクトの距離
        GameObject targetObj = null;  /// オブジェクト

        // タグ指定されたオブジェクトを取得
        foreach(GameObject obj in GameObject.FindGameObjectsWithTag(tagName))
        {
            //オブジェクトと自分との距離を取得
            tmpDis = Vector3.Distance(obj.transform.position, nowObj.transform.position);
            //一時変数のデータが現在保持してのデータか、保持データがない場合は距離が近いため
            //データを更新する
            if(nearDis == 0 || nearDis > tmpDis)
            {
                // オブジェクトに近い距離を格納
                nearDis = tmpDis;
                //オブジェクト情報を更新
                targetObj = obj;
            }
        }
        return targetObj;
    }
}
