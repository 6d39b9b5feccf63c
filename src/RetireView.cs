using UnityEngine;

/// <summary>
/// Shown once the player has retired.
/// </summary>
public class RetireView : MonoBehaviour
{
	public static RetireView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/RetireView");
		GameObject go = GameObject.Instantiate(prefab);
		return go.GetComponent<RetireView>();
	}
}
