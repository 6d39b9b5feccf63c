using System;
using UnityEngine;

/// <summary>
/// Picks a kit: the kit chosen lands in the custom team, then onClose runs.
/// </summary>
public class ChooseKitView : MonoBehaviour
{
	public ChooseKitViewType type;
	public Action onClose;

	public static ChooseKitView create(ChooseKitViewType type)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseKitView");
		GameObject go = GameObject.Instantiate(prefab);
		ChooseKitView view = go.GetComponent<ChooseKitView>();
		view.type = type;
		return view;
	}

	/// <summary>
	/// kit is the index of the "kits/" sprite.
	/// </summary>
	public void onSelectKit(int kit)
	{
		if (type == ChooseKitViewType.CUSTOME_LEAGUE)
		{
			CookieForLeague.currentLeagueData.customTeamVO.kit = kit;
		}
		SoundManager.playSound(SoundManager.instance.selectSomething);
		close();
	}

	public void close()
	{
		Destroy(gameObject);
		if (onClose != null)
		{
			onClose();
		}
	}
}
