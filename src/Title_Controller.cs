/*
 * Button handlers that each load one stage scene by name. Each name must match a scene added to
 * the build, or LoadScene cannot find it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title_Controller : MonoBehaviour
{
    public void OnClick_Stage1_Button() //1stボタン押したら以下を実行
    {
        SceneManager.LoadScene("1_Stage"); //任意のシーン名を入力
    }
    public void OnClick_Stage2_Button() //2ndボタン押したら以下を実行
    {
        SceneManager.LoadScene("2_Stage"); //任意のシーン名を入力
    }
    public void OnClick_Stage3_Button() //3rdボタン押したら以下を実行
    {
        SceneManager.LoadScene("3_Stage"); //任意のシーン名を入力
    }
    public void OnClick_Stage4_Button() //4thボタン押したら以下を実行
    {
        SceneManager.LoadScene("4_Stage"); //任意のシーン名を入力
    }

}
