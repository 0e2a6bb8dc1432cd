using UnityEngine;

/// <summary>
/// This is a one-way latch. Nothing ever sets isOn back to false.
/// </summary>
public class Arm_Switch : MonoBehaviour
{
    // オン情報
    public bool isOn = false;

    // 接触時イベント
    private void OnCollisionEnter(Collision collision)
    {
        // Any collision at all turns the switch on, whatever the other object's tag.
        isOn = true;
    }
}
