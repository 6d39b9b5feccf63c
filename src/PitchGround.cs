/*
 * Places the pitch ground prefab for the match under the child "ground". The ground ID comes from
 * the replay data during a replay and from the level's data otherwise.
 */
using UnityEngine;

public class PitchGround : MonoBehaviour
{
	public GameObject[] grounds;

	public int groundNum = 4;

	private void Start()
	{
		int groundID = 1;
		if (GameSession.isReplay && ReplayManager.data != null)
		{
			groundID = ReplayManager.data.groundID;
		}
		else
		{
			groundID = LevelManager.instance.getDataByLevel(GameSession.level).groundID;
		}

		// IDs are 1-based. Any value outside 1 to grounds.Length falls back to 3, so 0 or 5 with
		// four prefabs uses grounds[2].
		if (groundID < 1 || groundID > grounds.Length)
		{
			groundID = 3;
		}
		GameObject go = GameObject.Instantiate(grounds[groundID - 1]);
        go.transform.SetParent(transform.Find("ground"), false);
        go.transform.localPosition = Vector3.zero;
	}
}
