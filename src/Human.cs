using UnityEngine;

public class Human : MonoBehaviour
{
    public GameObject target;
    public int index;
    public float health;
    public float speed;

    void Update()
    {
        // The human walks toward its target zombie while that zombie lives.
        if(target != null) {
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Returns true once health is at or below zero, which means the human is converted.
    /// </summary>
    public bool Damage(float dmg) {
        health -= dmg;
        return health <= 0;
    }
}
