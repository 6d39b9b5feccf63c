using UnityEngine;

/// <summary>
/// Holds the match camera in use; the main camera when none is set.
/// </summary>
public class InitScene : MonoBehaviour
{
    public static InitScene instance;
    public GameObject enableCam;

    void Awake()
    {
        instance = this;
        if (enableCam == null)
        {
            enableCam = Camera.main.gameObject;
        }
    }
}
