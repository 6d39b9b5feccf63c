/*
 * Visualises PlayerPosForPass grids. It builds one transparent sprite per grid on a 720×1280
 * layout, then colours bGrid white, friend grids green and enemy grids red. Space or a click
 * destroys the sprites and regenerates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestPos : MonoBehaviour {


	public GameObject gridPrefab;
	List<GameObject> objList = new List<GameObject> ();

	float screenWidth = 720;
	float screenHeight = 1280;
	int numW = 50;
	int numH = 50;

	void Start () {
		generate ();
	}

	void generate(){
		for (int i = 0; i < objList.Count; i++) {
			Destroy (objList [i]);
		}

		PlayerPosForPass _s = new PlayerPosForPass (2, 3, new LevelData (), 3);

		createGrids (_s);
		getGrid (_s.bGrid).GetComponentInChildren<SpriteRenderer>().color = Color.white;
		for (int i = 0; i < _s.friendGrids.Count; i++) {
			getGrid(_s.friendGrids[i]).GetComponentInChildren<SpriteRenderer>().color = Color.green;
		}

		for (int i = 0; i < _s.enemeyGrids.Count; i++) {
			getGrid(_s.enemeyGrids[i]).GetComponentInChildren<SpriteRenderer>().color = Color.red;
		}


	}

	void createGrids(PlayerPosForPass S){
		objList = new List<GameObject> ();
		S.grids.ForEach ((p) => {
			// x scales by half the width, and z maps to y with z 0 at the top edge: z 0 gives 640,
			// z 1 gives -640.
			float _x = p.pos.x * screenWidth / 2;
			float _y = -((p.pos.z * screenHeight) - (screenHeight / 2));
			GameObject _o = Instantiate(gridPrefab);
			_o.transform.SetParent(this.transform, false);
			_o.transform.localPosition = new Vector3(_x, _y, 0);
			_o.transform.localScale = Vector3.one * 0.8f;
			_o.GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1, 0.0f);
			objList.Add (_o);
		});

	}

	GameObject getGrid(PosGrid p ){
		// Relies on each grid's index matching its creation order in objList.
		return objList[p.index];
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) {
			generate ();
		}
		if (Input.GetMouseButtonDown (0)) {
			generate();
		}
	}
}
