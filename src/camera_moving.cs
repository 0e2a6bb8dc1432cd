using UnityEngine;
using UnityEngine.SceneManagement;
public class camera_moving : MonoBehaviour
{
    //カメラの場所と視線先のオブジェクトの場所をeye倍して引いたり足したりして移動している
    public GameObject target,player;
    /// <summary>
    /// Scale factor for the look offset. For example, player x 0, target x 2 and eye 3 give a goal
    /// at x 6.
    /// </summary>
    public float eye = 3.0f;
    public string stage = "Stage1";
    public bool moving = true;
    Vector3 vec_player,vec_looking,vec_this,vec_target;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites the inspector value, so the restart always reloads the current scene.
        stage = SceneManager.GetActiveScene().name;
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // A destroyed player reads as null here, and that reloads the stage. LoadScene takes
        // effect later, so the camera stops following until then.
        if(player == null)
        {
            SceneManager.LoadScene(stage);
        }
        else if(moving)
        {
            vec_player = player.transform.position;
            vec_looking = target.transform.position;
            vec_this = transform.position;
            vec_target = eye * (vec_looking - vec_player) + vec_player;
            // Setting the velocity to the remaining gap makes the camera close the gap
            // exponentially, about a fraction deltaTime per frame.
            rb.velocity = vec_target - vec_this;
        }
    }
}
