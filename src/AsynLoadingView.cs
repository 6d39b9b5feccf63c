using UnityEngine;

/// <summary>
/// Loading overlay shown while a round is being worked out; one at a time.
/// </summary>
public class AsynLoadingView : MonoBehaviour
{
	private static AsynLoadingView _instance;

	public static AsynLoadingView create()
	{
		if (_instance == null)
		{
			GameObject prefab = Resources.Load<GameObject>("ui/league/AsynLoadingView");
			_instance = GameObject.Instantiate(prefab).GetComponent<AsynLoadingView>();
		}
		return _instance;
	}

	public static void close()
	{
		if (_instance != null)
		{
			Destroy(_instance.gameObject);
			_instance = null;
		}
	}
}
