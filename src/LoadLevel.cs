/*
 * Loads the ZombieMain scene once the time since Start exceeds the video clip's length in seconds.
 */
using UnityEngine.Video;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    public VideoPlayer player;

    private float time;
    private float timer;

    void Start()
    {
        time = (float)(Time.time + player.clip.length);
    }

    void Update()
    {
        if (Time.time > time) SceneManager.LoadScene("ZombieMain");
    }
}
