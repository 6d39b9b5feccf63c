using UnityEngine;

public class Door : MonoBehaviour {

    /// <summary>
    /// Goal size in world units (width by height).
    /// </summary>
    public const float doorW = 7.33f;
    public const float doorH = 3f;
    // Use this for initialization
    void Start () {
		
	}
}
