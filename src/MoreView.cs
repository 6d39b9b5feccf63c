using UnityEngine;

/// <summary>
/// The hub's "more" menu.
/// </summary>
public class MoreView : MonoBehaviour
{
	public static MoreView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MoreView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<MoreView>();
	}
}
