/*
 * Drives one puke projectile, rotated 90 degrees on X with its rotation frozen. It damages any
 * Human it overlaps; on a lethal hit it posts a conversion request to GameManager's static fields
 * and removes the human. On any physical collision it leaves a random splatter sprite for ten
 * seconds and destroys itself half a second later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PukeScript : MonoBehaviour
{
    public GameObject[] contactSprites;
    public float dmg;

    void Start()
    {
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider collider) {
        if(collider.gameObject.tag == "Human") {
            GameObject oHuman = collider.gameObject;
            Human hScript = oHuman.GetComponent<Human>();

            // When Damage returns true, the human's index and position are handed to GameManager,
            // so the new zombie uses the matching prefab at that spot.
            if (hScript.Damage(dmg)) {
                GameManager.spawnNewZ = true;
                GameManager.index = hScript.index;
                GameManager.newSpawnZ = hScript.transform.position;
                GameManager.humans.Remove(hScript);
                Destroy(hScript.gameObject);
                
            }
        }
    }

    private void OnCollisionEnter(Collision collision) {
        ContactPoint contact = collision.contacts[0];
        Vector3 spawnPos = contact.point;
        // A fixed height of 0.5 keeps every splatter on one plane regardless of the contact's
        // height.
        spawnPos.y = 0.5f;

        GameObject newContSprite = contactSprites[Random.Range(0, contactSprites.Length)];
        GameObject decaySplatter = Instantiate(newContSprite, spawnPos, newContSprite.transform.rotation);
        Destroy(decaySplatter, 10);
        Destroy(gameObject, 0.5f);
    }
}
