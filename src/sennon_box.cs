/*
 * Destroys this object on contact with a Box-tagged object, leaving a damage effect at its
 * position that is removed after 1.5 seconds.
 */
using UnityEngine;

public class sennon_box : MonoBehaviour
{
    public GameObject damage;
    private void OnCollisionEnter(Collision collision)
    {
        // 条件：箱と接触
        if (collision.gameObject.tag == "Box")
        {
            // ダメージオブジェクトを生成
            GameObject tmp_dmg;
            tmp_dmg = Instantiate<GameObject>(damage);
            tmp_dmg.transform.position = this.transform.position;
            Destroy(tmp_dmg, 1.5f);

            // ダメージを受ける
            Destroy(this.gameObject);
        }
    }
}
