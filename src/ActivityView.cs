using UnityEngine;

/// <summary>
/// The coin-kick practice screen.
/// </summary>
public class ActivityView : MonoBehaviour
{
	public static ActivityView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ActivityView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<ActivityView>();
	}
}
