using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The career save slots (slot buttons wired to onSelectSlot), each shown as the start page's
/// continue label shows its career. To load (create(true)) a slot with a career is played; to start
/// a career (create(false)) the slot is picked, a slot in use only after a confirm Alert, and the
/// set-up goes on with the nation. Back goes to the start page.
/// </summary>
public class ChooseDataSlotView : MonoBehaviour
{
	public const int SLOT_NUM = 3;

	private bool _isLoad;

	public static ChooseDataSlotView create(bool isLoad)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseDataSlotView");
		GameObject go = GameObject.Instantiate(prefab);
		ChooseDataSlotView view = go.GetComponent<ChooseDataSlotView>();
		view._isLoad = isLoad;
		return view;
	}

	void Start()
	{
		for (int i = 0; i < SLOT_NUM; i++)
		{
			LeagueStatusVO vo = CookieForLeague.getLeagueData(i.ToString());
			transform.Find("Panel/slot" + i + "/Text").GetComponent<Text>().text = vo == null ? LM.getText("emptySlot", i + 1)
				: LM.getText("slot_", i + 1) + vo.myPlayerName + "  " + LM.getText("roundAndSeasonInfo", vo.season, vo.round);
		}
	}

	public void onSelectSlot(int slot)
	{
		bool used = CookieForLeague.getLeagueData(slot.ToString()) != null;
		if (_isLoad)
		{
			// An empty slot has nothing to load.
			if (!used) { return; }
			SoundManager.playSound(SoundManager.instance.btnClickSound);
			CookieForLeague.setCurrentLeauge(slot);
			SceneManager.LoadScene("LeagueScene");
			return;
		}
		if (used)
		{
			Alert.create(LM.getText("overwriteSlot"), () => chooseNation(slot), null, true);
			return;
		}
		chooseNation(slot);
	}

	private void chooseNation(int slot)
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		ChooseNationView.create(slot);
		Destroy(gameObject);
	}

	public void onBack()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		SceneManager.LoadScene("StartScene");
	}
}
