using UnityEngine;

public class ArenaScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A zombie leaving the arena trigger is stunned, plays the electrocute animation and is
    /// destroyed one second later.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            other.gameObject.GetComponent<ZombieScript>().stunned = true;
            other.gameObject.GetComponent<Animator>().SetTrigger("Electrocute");
            Destroy(other.gameObject, 1f);
            // The zombie is taken out of the list at once, so the counter and game-over check see
            // it gone before the object is destroyed.
            GameManager.zombieList.Remove(other.gameObject);
        }
    }
}
