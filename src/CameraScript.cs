/*
 * Keeps an orthographic camera framing every object tagged Player. Each frame Update rebuilds the
 * player list from a tag search. It then eases the camera toward the centre of the players'
 * bounding box on the XZ plane, or snaps it back to its starting position when no players are
 * found. The zoom follows the box size, clamped to 20–50.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Camera cam;
    public float cameraHeight;
    public float speed;

    private List<GameObject> goPlayer;

    float maxX;
    float maxZ;
    float minX;
    float minZ;

    Vector3 pos1;
    Vector3 pos2;
    Vector3 distanceBetween;
    Vector3 middlePoint;
    
    Vector3 defaultPosition;
    bool playersFound;

    Vector3 velocity;

    GameObject[] goArray;

    void Start() {
        goPlayer = new List<GameObject>();
        // Captured once in Start, so the camera returns to this position whenever no players
        // exist.
        defaultPosition = cam.transform.position;

        FindPlayers();
    }

    void Update()
    {
        CheckForDeath();
        FindPlayers();

        if(playersFound) {
            CenterCamera();
        }
        else if(!playersFound) {
            cam.transform.position = defaultPosition;
        }
    }

    /// <summary>
    /// The first player seen sets each bound, so the bounds are those of the players seen in this
    /// frame, whatever their values.
    /// </summary>
    private void CenterCamera() {
        foreach(GameObject go in goPlayer) {
            Vector3 posHold = go.transform.position;

            if(go == goPlayer[0]) maxX = posHold.x;
            else if(posHold.x > maxX) maxX = posHold.x;

            if(go == goPlayer[0]) maxZ = posHold.z;
            else if(posHold.z > maxZ) maxZ = posHold.z;

            if(go == goPlayer[0]) minX = posHold.x;
            else if(posHold.x < minX) minX = posHold.x;

            if(go == goPlayer[0]) minZ = posHold.z;
            else if(posHold.z < minZ) minZ = posHold.z;
        }

        pos1 = new Vector3(maxX, 0, maxZ);
        pos2 = new Vector3(minX, 0, minZ);
        distanceBetween = pos2 - pos1;
        // pos1 plus half the span to pos2 is the midpoint of the box; for example, max (10, 0, 4)
        // and min (-2, 0, -6) give (4, 0, -1).
        middlePoint = pos1 + distanceBetween/2;

        // Both spans are negative because min minus max is taken, so Abs restores the size; in the
        // example, (-10 + -12) / 2 = -11, which becomes 11 and is clamped up to 20.
        float scaleDownFOV = (distanceBetween.z + distanceBetween.x)/2;
        scaleDownFOV = Mathf.Clamp(Mathf.Abs(scaleDownFOV), 20, 50);

        // Lerp by deltaTime times speed covers a fraction of the remaining gap each frame, so zoom
        // and position approach their targets smoothly instead of jumping.
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, scaleDownFOV, Time.deltaTime * speed);
        cam.transform.position = Vector3.Lerp(cam.transform.position, new Vector3(middlePoint.x, cameraHeight, middlePoint.z), Time.deltaTime * speed);

        maxX = 0; minX = 0; maxZ = 0; minZ = 0;
    }

    private void FindPlayers() {
        goArray = GameObject.FindGameObjectsWithTag("Player");

        goPlayer.Clear();
        playersFound = false;

        // playersFound becomes true only if the tag search returned at least one object.
        for (int i = 0; i < goArray.Length; i++) {
            goPlayer.Add(goArray[i]);
            playersFound = true;
        }
    }

    private void CheckForDeath() {
    }
}
