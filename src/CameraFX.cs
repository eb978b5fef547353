using UnityEngine;
using System.Collections.Generic;

/*
 * This class implements a few complex camera stuff based on complex vectors.
 */
public class CameraFX : MonoBehaviour
{
    public GameManager gm;   //Reference to parent gm
    public GameObject player;//Reference to the player
    public Combat combat;    //Reference to the player's combat
    public Camera cam;       //Reference to the Camera
    public float distance;   //Distance from player
    public float scrollEffect; //Scrolling speed for animations, lower is slower
    public float zoomEffect; //Zoom speed for animations
    public float zoomAnimTimerMax = 0.5f;    //Maximum zoom animation time
    public float zoom;          //Zoom value following orthograph
    public float zoomPrev;      //Zoom value before orthographic
    public float zoomAnimTimer; //Zoom time passed so far
    public Vector3 pos;                     //Target position
    public List<Vector3> nextPos;           //Target positions the camera still needs to head towards
    public List<Vector3> lastPos;           //Old target positions, to move back to
    public bool useNextPos;                 //Whether or not to use nextPos for transition

    void Start()
    {
        cam = GetComponent<Camera>();
        gm = GetComponent<GameManager>();
        zoomPrev = cam.orthographicSize;
        zoom = zoomPrev;
    }
    void Update()
    {
        // Shake is capped at 50 so stacked shake requests cannot push the camera arbitrarily far.
        if (GameManager.shake > 50) { GameManager.shake = 50; }

        //Calculate direction to looking positions, unless a waypoint is being travelled to
        if (!useNextPos && player != null)
        {
            // The follow target sits distance away from the player along the camera's facing, plus
            // 1 unit upward so the player is framed a little low.
            pos.Set(player.transform.position.x + distance * Mathf.Sin(Mathf.Deg2Rad * -transform.eulerAngles.y),
                player.transform.position.y + distance * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.x) + 1,
                player.transform.position.z - distance * Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.y));
        }
        else if (!useNextPos)
        {
            pos.Set(distance * Mathf.Sin(Mathf.Deg2Rad * -transform.eulerAngles.y),
                distance * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.x),
                -distance * Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.y));
        }

        //Shift towards position using lerp, quakes proceed relative to Time.deltaTime * 60, which is about the number well-balanced for Screenshake
        transform.position = Vector3.Lerp(transform.position, pos, scrollEffect * Time.deltaTime)
            + new Vector3(Random.Range(0.1f, 0.3f), Random.Range(0.1f, 0.3f)) * GameManager.shakeScale * GameManager.shake * Time.deltaTime * 60;

        //Moves FROM point to point within nextPos, removing upon arrival
        if (nextPos.Count > 0 && Vector3.Distance(transform.position, pos) < 0.2f && useNextPos)
        {
            useNextPos = false;
            nextPos.RemoveAt(0);
            if (nextPos.Count > 0)
            {
                pos.Set(nextPos[0].x + distance * Mathf.Sin(Mathf.Deg2Rad * -transform.eulerAngles.y),
                    nextPos[0].y + distance * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.x),
                    nextPos[0].z - distance * Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.y));
                useNextPos = true;
            }
        }

        //Handles zoom
        if (zoomAnimTimer < zoomAnimTimerMax)
        {
            // Unscaled time lets the zoom and shake finish even when the game is paused or
            // time-scaled.
            zoomAnimTimer += Time.unscaledDeltaTime;
            if (zoomAnimTimer > zoomAnimTimerMax) { zoomAnimTimer = zoomAnimTimerMax; }
            // This interpolates linearly. Example: zoomPrev 5, zoom 8, halfway through the timer
            // gives size 6.5.
            cam.orthographicSize = zoomPrev + (zoom - zoomPrev) * (zoomAnimTimer / zoomAnimTimerMax);
        }

        //Handles shake
        if (GameManager.shake > 0)
        {
            GameManager.shake -= Time.unscaledDeltaTime * GameManager.shakeDecay;
            if (GameManager.shake < 0) { GameManager.shake = 0; }
        }
    }

    /**
     * Using a GameObject, these next two functions set the camera to look towards the specified direction/point.
     * The latter gives a smooth animation. Also note that these functions adds onto lastPos to allow moveCameraBack to function.
     *      obj_    -   object to look at.
     */
    public void moveCameraTo(GameObject obj_)
    {
        nextPos.Add(new Vector3(obj_.transform.position.x, obj_.transform.position.y, -distance));
        // Only the first waypoint is aimed at right away; later ones wait in the queue until
        // earlier ones are reached.
        if (nextPos.Count == 1)
        {
            pos.Set(obj_.transform.position.x, obj_.transform.position.y, -distance);
        }

        // The newest target goes to the front of lastPos, so moveCameraBack works as a stack.
        lastPos.Insert(0, new Vector3(obj_.transform.position.x, obj_.transform.position.y, -distance));

        useNextPos = true;
    }
    /*
     * Using a GameObject, these next two functions set the camera to look towards the specified direction/point.
     * The latter gives a smooth animation. Also note that these functions adds onto lastPos to allow moveCameraBack to function.
     *      obj_    -   object to look at.
     */
    public void moveCameraNextTo(GameObject obj_)
    {
        nextPos.Add(new Vector3(obj_.transform.position.x, obj_.transform.position.y, -distance));
        if (nextPos.Count == 1)
        {
            pos.Set(obj_.transform.position.x, obj_.transform.position.y, -distance);
        }

        lastPos.Insert(0, new Vector3(obj_.transform.position.x, obj_.transform.position.y, -distance));

        useNextPos = true;
    }
    /**
     * Moves the camera into the target position defined last in lastPos list.
     */
    public void moveCameraBack()
    {
        if (lastPos.Count == 0) { return; }

        // The front entry is the current target; it is dropped and the one before it is queued, so
        // the first call returns to the previous target.
        lastPos.RemoveAt(0);
        if (lastPos.Count == 0) { return; }

        nextPos.Add(new Vector3(lastPos[0].x, lastPos[0].y, -distance));
        if (nextPos.Count == 1)
        {
            pos.Set(lastPos[0].x, lastPos[0].y, -distance);
        }

        useNextPos = true;
    }
    /**
     * Assigns a GameObject as a gameplay camera (i.e. following its translations and handling its combat)
     *      player_     -   GameObject with a Combat script that is used as the player's gameplay controller.
     */
    public void addPlayer(GameObject player_)
    {
        player = player_;
        combat = player.GetComponent<Combat>();
    }
    /**
     * Moves the camera's zoom to the level specified.
     *      zoom_   -   orthograph size to aim for.
     */
    public void zoomCameraTo(float zoom_)
    {
        // Starting from the zoom target rather than the current size means a call made
        // mid-animation jumps back to the old target before animating.
        zoomPrev = zoom;
        zoom = zoom_;
        zoomAnimTimer = 0;
    }
}
