/*
 * Moves the object along x at speed units per second.
 */
using UnityEngine;

public class shoot_field : MonoBehaviour
{
    // 移動力
    public float speed = 1.0f;
    // 移動制御
    void Update()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0f, 0f);
    }
}
