using UnityEngine;
using System.Collections.Generic;

public class TestList : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		var a = new List<int>(3);
		a.Add(1);
		a.Add(2);
		a.Add(3);

		// Copies the elements into a new list, so the writes below affect only one list each.
		var list = new List<int>(a);
		list[0] = 10;
		a[1] = 20;
		Debug.Log("a");

	}

	// Update is called once per frame
	void Update()
	{

	}

}
