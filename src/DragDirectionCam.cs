/*
 * Keeps this camera matching the active scene camera's position, rotation and orthographic size
 * until the shot; in replays it is disabled.
 */
using UnityEngine;

public class DragDirectionCam : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (GameSession.isReplay)
            this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // After the shot, it stays where it was.
        if (!GameSession.instance.shooted)
        {

            Camera cam = InitScene.instance.enableCam.GetComponent<Camera>();
            Camera c = this.GetComponent<Camera>();
            this.transform.position = cam.transform.position;
            this.transform.rotation = cam.transform.rotation;
            c.orthographicSize = cam.orthographicSize;
        }
    }
}
