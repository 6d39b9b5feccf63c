using UnityEngine;

/// <summary>
/// The player's name (its input field calls onEditName) and nation (NationRender rows); the
/// nation's national team, with the same id, becomes the player's national team. OK goes on to
/// the first contract, back to the save slots.
/// </summary>
public class ChooseNationView : MonoBehaviour
{
	private int _slot;
	private NationVO _nation;
	private string _name = string.Empty;

	public static ChooseNationView create(int slot)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseNationView");
		GameObject go = GameObject.Instantiate(prefab);
		ChooseNationView view = go.GetComponent<ChooseNationView>();
		view._slot = slot;
		return view;
	}

	void Start()
	{
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(NationConfProxy.instance.nationList);
	}

	public void onSelectTeam(NationVO vo)
	{
		_nation = vo;
	}

	public void onEditName(string name)
	{
		_name = name.Trim();
	}

	public void onOk()
	{
		// Both are needed, as CustomTeamView needs every field.
		if (_nation == null || _name.Length == 0)
		{
			SoundManager.playSound(SoundManager.instance.academyLoseSound);
			return;
		}
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		ChooseFirstContractView.create(_slot, _nation.id, _name);
		Destroy(gameObject);
	}

	public void onBack()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		ChooseDataSlotView.create(false);
		Destroy(gameObject);
	}
}
