/*
 * Logs getExp for levels 1 to 101 and each level's increase over the previous level.
 */
using UnityEngine;

public class TestExp : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		for (int i = 1; i <= 101; i++)
		{
			Debug.Log(i + "    " + ExpUtil.getExp(i) + "    " + (ExpUtil.getExp(i) - ExpUtil.getExp(i -1)) );
		}
	}
	

}
