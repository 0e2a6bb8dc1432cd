/*
 * Bullet removed while touching anything not tagged Enemy; Enemy contacts leave it.
 */
using UnityEngine;

//砲台につげきてきおぶじぇくと
public class cannon_bullet : MonoBehaviour
{
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag != "Enemy")
        {
            Destroy(this.gameObject);
        }
    }
}
