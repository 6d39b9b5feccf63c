/*
 * Renders a team choice in a list. refreshView shows the name with its league rank, promotion and
 * relegation arrows, the required level text in good or bad colour, and the star bar. A click when
 * the player's level is too low shakes the level text and plays an error sound. Otherwise, under
 * an IChooseLeagueOrTeam parent, the item is highlighted and an Alert asks for confirmation before
 * the team id is passed up.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class TeamRenderWithStar : ARender 
{
	/// <summary>
	/// Captured in refreshView so that every shake restarts from the text's rest position instead
	/// of a previous shake's offset.
	/// </summary>
	Vector3 txtOrgPos;
    public Color goodColor;
    public Color badColor;
	protected override void onSetData()
	{
		refreshView();
	}

	void Start()
	{
		transform.Find("Panel/selected").gameObject.SetActive(false);
	}
	public override void onClickRender()
	{
        base.onClickRender();
		var tvo = (data as TeamVO);
		// Locked when the level is below the requirement, for example level 4 against
		// needPlayerLevel 5.
		if ( ExpUtil.currentLevel <  tvo.needPlayerLevel)
		{
			transform.Find("Panel/statusTxt").transform.localPosition = txtOrgPos;
			transform.Find("Panel/statusTxt").DOShakePosition(0.5f, 8, 40);

			SoundManager.playSound(SoundManager.instance.error, 0, 0.85f);
			return;
		}


		if (GetComponentInParent<IChooseLeagueOrTeam>() != null)
		{
			transform.Find("Panel/selected").gameObject.SetActive(true);


			Alert.create(LM.getText("confirmSetTeam", TeamsConfigProxy.instance.getTeamVOByID((data as TeamVO).id).name), confirmChoose,
				() => {
					// Cancelling the Alert removes the highlight.
					transform.Find("Panel/selected").gameObject.SetActive(false);
				}, true);
		}

		SoundManager.playSound(SoundManager.instance.selectSomething);
	}

	void confirmChoose()
	{
		GetComponentInParent<IChooseLeagueOrTeam>().onSelectTeamOrLeague((data as TeamVO).id.ToString());
	}

	protected override void refreshView()
	{
		base.refreshView();
		txtOrgPos = transform.Find("Panel/statusTxt").transform.localPosition;

	    var tvo = (data as TeamVO);
	    // Rank and arrows come from the sorted table of the league this team belongs to.
	    var index = WorldSimulator.getTeamLeagueIndex(tvo.id);
	    var teams = StatisticsUtil.getSortedTeams(index);
        transform.Find("Panel/Panel/up").gameObject.SetActive(StatisticsUtil.isInUpgrade(tvo.id, teams));
        transform.Find("Panel/Panel/down").gameObject.SetActive(StatisticsUtil.isInDegrade(tvo.id, teams));
        
		transform.Find("Panel/Panel/Text").GetComponent<Text>().text = tvo.name +" (" + StatisticsUtil.getTeamOrder(tvo.id, teams) + ")";

        transform.Find("Panel/statusTxt").GetComponent<Text>().text = LM.getText("needLV", tvo.needPlayerLevel);
	    transform.Find("Panel/statusTxt").GetComponent<Text>().color = ExpUtil.currentLevel >= tvo.needPlayerLevel ? goodColor : badColor;

		transform.GetComponentInChildren<TeamStarBar>().star = tvo.star;
	}

	void brh()
	{
		transform.Find("Panel/selected").gameObject.SetActive(false);
	}
}
