/*
 * Destroys its object after a random lifetime of 10 to 15 seconds, counted from Start by summing
 * each frame's deltaTime; any decayTime set beforehand is overwritten.
 */
using UnityEngine;

public class Decay : MonoBehaviour
{
    public float decayTime;
    private float decayTimer;
    private Vector3 startScale;

    void Start()
    {
        startScale = transform.localScale;
        decayTime = Random.Range(10f, 15f);
    }

    void Update()
    {
        decayTimer += Time.deltaTime;
        
        if(decayTimer >= decayTime) {
            Destroy(gameObject);
        }
    }
}
