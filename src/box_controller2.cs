/*
 * On any collision it plays its sound and drops the player's charge Level back to 0, so enemies
 * stop reading the thrown charge. It also resets the box glow to color0.
 */
using UnityEngine;

public class box_controller2 : MonoBehaviour
{
    [ColorUsage(false, true)] public Color color0;
    MeshRenderer r;
    Rigidbody rb;
    GameObject player;
    public AudioClip sound;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        player = GameObject.FindGameObjectWithTag("Player");
        r = GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();
    }
    void OnCollisionEnter(Collision collision)
    {
        audioSource.PlayOneShot(sound);
        player.GetComponent<player_control>().Level = 0;
        r.material.SetColor("_EmissionColor", color0);
    }

}
