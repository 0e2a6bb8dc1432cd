/*
 * Loads the scene named stage_name while an object tagged Player stays in its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class door_boss : MonoBehaviour
{
    public string stage_name = "Boss1";
    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            SceneManager.LoadScene(stage_name); //任意のシーン名を入力
        }   
    }
}
