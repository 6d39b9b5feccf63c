using UnityEngine;

/// <summary>
/// Match-end checks; a point outside the match camera's view counts as out.
/// </summary>
public class CheckIsGameOver : MonoBehaviour
{
    public static CheckIsGameOver instance;

    void Awake()
    {
        instance = this;
    }

    public bool isBallOutOfCamera(Vector3 pos)
    {
        Vector3 p = InitScene.instance.enableCam.GetComponent<Camera>().WorldToScreenPoint(pos);
        return p.z < 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height;
    }
}
