using UnityEngine;

/// <summary>
/// The saved replays of the career.
/// </summary>
public class ReplayView : MonoBehaviour
{
	/// <summary>Opened from a match result rather than from the hub.</summary>
	public bool fromMatch;

	public static ReplayView create(bool fromMatch)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ReplayView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		ReplayView view = go.GetComponent<ReplayView>();
		view.fromMatch = fromMatch;
		return view;
	}
}
