/*
 * Holds the round's shared state in static fields that other scripts write to: the human and
 * zombie lists, and a pending conversion request (spawnNewZ, index, newSpawnZ) that Update turns
 * into a zombie. Whenever no humans remain, it spawns maxHumans new ones, each aimed at a random
 * zombie. It sets gameOver once the zombie list is empty, and after that reloads the scene when R
 * is released.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject humanGO;
    public static List<Human> humans;
    public Transform[] spawnPoints;
    public int maxHumans;

    public GameObject[] zombies;
    public Text amountLabel;
    public float maxAmount;
    public static List<GameObject> zombieList;
    public static bool spawnNewZ;
    public static int index;
    public static Vector3 newSpawnZ;
    private bool spawningZombie;
    public static bool gameOver;

    private void Awake() {
        gameOver = false;

        // Statics outlive a scene load, so recreating them here lets a reload start from empty
        // lists instead of the previous round's entries.
        humans = new List<Human>();
        zombieList = new List<GameObject>();
        newSpawnZ = new Vector3(0, 1, 0);
        index = 0;
        spawnNewZ = false;

        // Two zombies are spawned at the start, from the first prefab at (0, 1, 0).
        SpawnZombie();
        SpawnZombie();
    }

    void Update()
    {
        amountLabel.text = "" + zombieList.Count;

        if (humans.Count == 0) {
            for(int i = 0; i < maxHumans; i++) {
                SpawnHuman();
            }
        }
        // At most one conversion is handled per frame, and one made while the zombie count is at
        // maxAmount is dropped.
        if(spawnNewZ && zombieList.Count < maxAmount) {
            SpawnZombie();
        }
        spawnNewZ = false;

        if(zombieList.Count <= 0) {
            gameOver = true;
        }

        if(gameOver) {
            if(Input.GetKeyUp(KeyCode.R)) {
                SceneManager.LoadScene("ZombieMain");
            }
        }
    }

    private void SpawnHuman() {
        Vector3 pos = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
        Transform newHuman = Instantiate(humanGO, pos, Quaternion.identity).transform;

        humans.Add(newHuman.GetComponent<Human>());
        // This needs at least one zombie in zombieList; the int overload of Random.Range excludes
        // its upper bound, so any index from 0 to Count-1 can be picked.
        newHuman.GetComponent<Human>().target = zombieList[Random.Range(0, zombieList.Count)];
    }

    private void SpawnZombie() {
        // index picks the prefab passed on from the converted human, while the rotation always
        // comes from the first prefab.
        GameObject hold = Instantiate(zombies[index], newSpawnZ, zombies[0].transform.rotation);
        zombieList.Add(hold);
        // Freezing all rigidbody motion stops physics from moving the zombie, so its position
        // changes only through direct transform moves.
        hold.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        spawningZombie = false;
    }

    static public void Kill(GameObject go) {
        go.GetComponent<Animator>().SetTrigger("Death");
        // The zombie leaves the list at once, so the label and the gameOver check see the death
        // this frame, while the object lingers one second for the Death animation.
        zombieList.Remove(go);
        Destroy(go, 1);
    }
}
