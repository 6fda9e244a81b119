/*
 * Moves a zombie by the shared Horizontal and Vertical input each frame, scaled by speed times a
 * per-zombie random factor from 0.8 to 1.2. It drains health at decayRatePerS and hands the zombie
 * to GameManager.Kill once health reaches zero. Being stunned zeroes the movement, which
 * ZombieAnim reads as well.
 */
using UnityEngine;

public class ZombieScript : MonoBehaviour
{
    public GameObject healthShadow;
    public float maxHealth;
    public float health;
    public float speed;
    public float decayRatePerS;
    public Vector3 movement;

    [Range(0, 0.7f)]
    public float animationSpeed = 0.5f;

    private Vector3 velocity;
    private float speedModifier;
    public bool stunned;

    void Start()
    {
        GetComponent<Animator>().SetFloat("speed", animationSpeed);
        speedModifier = Random.Range(0.8f, 1.2f);
    }

    void Update()
    {
        movement.x = Input.GetAxis("Horizontal");
        movement.y = Input.GetAxis("Vertical");

        if(stunned) {
            movement = new Vector3(0, 0, 0);
        }

        velocity = movement * (speed * speedModifier);

        // Translate defaults to local space, so movement.y moves the object along its own up axis,
        // not world Y.
        gameObject.transform.Translate(velocity * Time.deltaTime);

        Decay();

        // fancy health bar shadow movement
        healthShadow.GetComponent<MeshRenderer>().material.SetFloat("_RemainingTime", 1 - (health / maxHealth));
    }

    private void Decay() {
        health -= decayRatePerS * Time.deltaTime;
        if(health <= 0) {
            GameManager.Kill(gameObject);
        }
    }
}
