using UnityEngine;

/// <summary>
/// Any collision plays the clip, so every bounce triggers the sound again.
/// </summary>
public class ghost_box : MonoBehaviour
{
    // 音楽
    public AudioClip sound;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        // This needs an AudioSource on the same object.
        audioSource = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // 箱が落ちた時の音を出す
        audioSource.PlayOneShot(sound);
    }
}
