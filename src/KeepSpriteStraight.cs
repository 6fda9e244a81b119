/*
 * Each frame pins the sprite at 90 degrees on X and flips it left unless it moved in +x since the
 * last frame. It also sets VerticalSpeed to 1 for movement in +z and -1 otherwise, so standing
 * still counts as left and down.
 */
using UnityEngine;

public class KeepSpriteStraight : MonoBehaviour
{
    private SpriteRenderer sprite;
    private Animator animator;
    private Vector3 oldPosition;

    void Start()
    {
        animator = GetComponent<Animator>();
        oldPosition = transform.position;
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));

        if (transform.position.x - oldPosition.x > 0) {
            sprite.flipX = false;
        }
        else {
            sprite.flipX = true;
        }

        if(transform.position.z - oldPosition.z > 0) {
            animator.SetInteger("VerticalSpeed", 1);
        }
        else {
            animator.SetInteger("VerticalSpeed", -1);
        }

        oldPosition = transform.position;
    }
}
