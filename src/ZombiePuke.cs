/*
 * While Space is held, launches one puke projectile per frame from the head with an impulse along
 * the aim axes plus random scatter, destroying each after two seconds. The arrow is turned to the
 * aim direction every frame.
 */
using UnityEngine;

public class ZombiePuke : MonoBehaviour
{
    public GameObject head;
    public GameObject pukeGO;
    public float pukeForce;
    public GameObject pivotedArrow;
    private Vector3 pukeDirection;

    private int step = 0;

    void Start()
    {
        
    }

    void Update()
    {
        step++;

        pukeDirection.x = Input.GetAxis("HorizontalPuke");
        pukeDirection.z = Input.GetAxis("VerticalPuke");

        if(Input.GetKey(KeyCode.Space)) {
            if(step >= 1) Puke();
        }

        pivotedArrow.transform.up = pukeDirection;
    }

    private void Puke() {
        Vector3 ran = Random.insideUnitSphere;

        Vector3 spawnPos = head.transform.position;
        GameObject puke = Instantiate(pukeGO, spawnPos, head.transform.rotation);
        // insideUnitSphere adds an offset of length at most 1, so with aim (1, 0, 0) and pukeForce
        // 5 the impulse lies within 5 of (5, 0, 0); with no aim input the shot is pure scatter.
        Vector3 vel = (ran + pukeDirection) * pukeForce;
        puke.GetComponent<Rigidbody>().AddForce(vel, ForceMode.Impulse);
        Destroy(puke, 2);
    }
}
