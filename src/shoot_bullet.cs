/*
 * Destroys the bullet on its first collision with anything.
 */
using UnityEngine;

public class shoot_bullet : MonoBehaviour
{
    // 接触時
    void OnCollisionEnter(Collision collision)
    {
        // 消滅
        Destroy(this.gameObject);
    }
}
