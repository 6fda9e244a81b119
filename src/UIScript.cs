/*
 * Shows the intro image for introDuration seconds after Start and then hides it; the outro image
 * stays hidden until GameManager.gameOver is true, then is shown every frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIScript : MonoBehaviour
{
    public Image intro;
    public Image outro;
    public float introDuration;
    private float timestamp;

    void Start()
    {
        outro.gameObject.SetActive(false);
        intro.gameObject.SetActive(true);

        timestamp = Time.time + introDuration;
    }

    void Update()
    {
        if(timestamp < Time.time) {
            intro.gameObject.SetActive(false);
        }

        if(GameManager.gameOver) {
            outro.gameObject.SetActive(true);
        }
    }
}
