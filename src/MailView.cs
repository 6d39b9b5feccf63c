using UnityEngine;

/// <summary>
/// The player's mail.
/// </summary>
public class MailView : MonoBehaviour
{
	public static MailView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/MailView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<MailView>();
	}
}
