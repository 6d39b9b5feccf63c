using UnityEngine;

/// <summary>
/// The career save slots, to load one or to start a career in one.
/// </summary>
public class ChooseDataSlotView : MonoBehaviour
{
	public static ChooseDataSlotView create(bool isLoad)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseDataSlotView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		return go.GetComponent<ChooseDataSlotView>();
	}
}
