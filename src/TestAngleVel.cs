using UnityEngine;

public class TestAngleVel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Sets a spin of one radian per second about the object's local x axis every frame.
		GetComponent<Rigidbody>().angularVelocity = transform.rotation * new Vector3(1, 0, 0f);
	}
}
