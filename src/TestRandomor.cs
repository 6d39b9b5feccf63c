/*
 * Builds four Randomor instances with very different constructor values and logs one Range(0, 1)
 * result from each.
 */
using UnityEngine;

public class TestRandomor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Randomor _r1 = new Randomor (0.002f);
		Randomor _r2 = new Randomor (2.0f);
		Randomor _r3 = new Randomor (9997.0f);
		Randomor _r4 = new Randomor (9996999.0f);


		Debug.Log (_r1.Range (0.0f, 1.0f));
		Debug.Log (_r2.Range (0.0f, 1.0f));
		Debug.Log (_r3.Range (0.0f, 1.0f));
		Debug.Log (_r4.Range (0.0f, 1.0f));
	}
}
