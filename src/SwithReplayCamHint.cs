using UnityEngine;

public class SwithReplayCamHint : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Only the presence of the key matters; its stored value is never read.
		if (PlayerPrefs.HasKey("SwithReplayCamHint"))
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Any first click or tap dismisses the hint and marks it as seen for later sessions.
			PlayerPrefs.SetInt("SwithReplayCamHint", 1);
			gameObject.SetActive(false);
		}
	}
}
