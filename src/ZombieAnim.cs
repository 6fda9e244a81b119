/*
 * Maps the zombie's input-driven movement to Animator parameters each frame: a positive or
 * negative x fires Right or Left, and a positive or negative y sets Up or Down exclusively. A zero
 * axis changes nothing, so the last facing persists, starting from Up.
 */
using UnityEngine;

public class ZombieAnim : MonoBehaviour
{
    private Animator animator;
    private ZombieScript zScript;

    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        animator.SetBool("Up", true);

        zScript = gameObject.GetComponent<ZombieScript>();
    }

    void Update()
    {
        SetAnimTriggers();
    }

    private void SetAnimTriggers() {
        if(zScript.movement.x > 0) {
            animator.SetTrigger("Right");
        }
        if(zScript.movement.x < 0) {
            animator.SetTrigger("Left");
        }
        if(zScript.movement.y > 0) {
            animator.SetBool("Up", true);
            animator.SetBool("Down", false);
        }
        if(zScript.movement.y < 0) {
            animator.SetBool("Down", true);
            animator.SetBool("Up", false);
        }
    }
}
