using UnityEngine;

/// <summary>
/// The results of every match of the round, after the player's own.
/// </summary>
public class AllMatchResultView : MonoBehaviour
{
	public static AllMatchResultView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/AllMatchResultView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<AllMatchResultView>();
	}
}
