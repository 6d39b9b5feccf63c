using UnityEngine;

/// <summary>
/// The saved replays of the career.
/// </summary>
public class ReplayView : MonoBehaviour
{
	public static ReplayView create(bool fromMatch)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ReplayView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<ReplayView>();
	}
}
