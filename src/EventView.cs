using UnityEngine;

/// <summary>
/// The list of special event matches.
/// </summary>
public class EventView : MonoBehaviour
{
	public static EventView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/EventView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<EventView>();
	}
}
