/*
 * Leaves the attached animation running until the cup hint flag is set, checking it once a second,
 * then switches the Animator off for good.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CupHint : MonoBehaviour
{
	void Start ()
	{
		if (Cookie.cupHint)
		{
			GetComponent<Animator> ().enabled = false;
		} else
		{
			StartCoroutine (tick ());
		}
	}

	private IEnumerator tick ()
	{
		while (true)
		{
			yield return new WaitForSeconds (1f);
			if (Cookie.cupHint)
			{
				GetComponent<Animator> ().enabled = false;
				yield break;
			}
		}
	}
}
