using UnityEngine;
using UnityEngine.UI;

public class TextRender : ARender
{
	protected override void refreshView()
	{
		base.refreshView();
		// The data may be a team or a league, and each selection passes a string id: the team id
		// as text, or the league index.
		if (data is TeamVO)
		{
			GetComponentInChildren<Text>().text = (data as TeamVO).name;
			if ((data as TeamVO).isNationalTeam)
			{
				transform.Find("icon").gameObject.SetActive(true);
				transform.Find("icon").GetComponent<Image>().sprite =


					Resources.Load<Sprite>(NationConfProxy.instance.getNationByID((data as TeamVO).nationID).icon);
			}
		}


		if (data is LeagueVO)
		{
			GetComponentInChildren<Text>().text = (data as LeagueVO).name;
		}

	}

	void Awake()
	{
		// The icon starts hidden and only national teams turn it on. Awake runs before any data is
		// set, so the first refreshView comes after it.
		transform.Find("icon").gameObject.SetActive(false);
		transform.Find("selected").gameObject.SetActive(false);
	}

	public override void onClickRender()
	{
        base.onClickRender();
		if (data is TeamVO)
		{
			GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as TeamVO).id.ToString());
		}

		if (data is LeagueVO)
		{
			GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as LeagueVO).index);
		}
        transform.Find("selected").gameObject.SetActive(true);
    }
}
