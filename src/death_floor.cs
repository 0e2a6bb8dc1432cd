/*
 * Destroys whatever stays inside its trigger, the player included.
 */
using UnityEngine;

public class death_floor : MonoBehaviour
{
    void OnTriggerStay(Collider collision)
    {
        Destroy(collision.gameObject);
    }
}
