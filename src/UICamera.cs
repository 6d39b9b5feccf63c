using UnityEngine;

/// <summary>
/// Camera of the match UI; isHitUI is true while a touch is on a UI element, so no drag starts there.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static UICamera Instance;
    public bool isHitUI;

    void Awake()
    {
        Instance = this;
    }
}
