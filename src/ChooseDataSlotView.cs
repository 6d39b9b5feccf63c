using UnityEngine;

/// <summary>
/// The career save slots, to load one (isLoad) or to start a career in one.
/// </summary>
public class ChooseDataSlotView : MonoBehaviour
{
	public bool isLoad;

	public static ChooseDataSlotView create(bool isLoad)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseDataSlotView");
		GameObject go = GameObject.Instantiate<GameObject>(prefab);
		ChooseDataSlotView view = go.GetComponent<ChooseDataSlotView>();
		view.isLoad = isLoad;
		return view;
	}
}
