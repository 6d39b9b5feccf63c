/*
 * After a one-second wait, requests good replays from AWSManager and logs the count, or "fail"
 * when the callback gets null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TestAWS : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {

		yield return new WaitForSeconds(1);


		AWSManager.instance.getGoodReplaysFromXML((p)=>{
			if ( p != null )
			{
				Debug.Log("success " + p.Count);
			}
			else 
			{
				Debug.Log("fail");
			}
		});
	}
	
}
