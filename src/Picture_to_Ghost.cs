/*
 * Swaps a picture for a ghost the first time the player enters this trigger: the picture is hidden
 * and a ghost spawns under output.
 */
using UnityEngine;

public class Picture_to_Ghost : MonoBehaviour
{
    // 核
    public GameObject picture;
    // ゴースト
    public GameObject ghost;
    // ゴーストが出る扉
    public Transform output;
    // 1回きりのための確認
    private bool flag = false;
    private void OnTriggerEnter(Collider other) {
        // まだ出してなくプレイヤーとの接触なら
        if (!flag && other.tag == "Player")
        {
            // 核は消してゴーストを生成
            picture.active = false;
            GameObject.Instantiate(ghost, output);
            // 1回きりの確認
            flag = true;
        }
    }
}
