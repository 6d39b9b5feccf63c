using UnityEngine.UI;

/// <summary>
/// One mail of MailView: its number and, while unread, "new". A tap reads it.
/// </summary>
public class MailRender : ARender
{
	protected override void refreshView()
	{
		MailVO vo = data as MailVO;
		transform.Find("Panel/titleTxt").GetComponent<Text>().text = LM.getText("mail_", renderOrder + 1);
		transform.Find("Panel/statusTxt").GetComponent<Text>().text = vo.readed ? string.Empty : LM.getText("newMail");
	}

	public override void onClickRender()
	{
		base.onClickRender();
		(data as MailVO).readed = true;
		CookieForLeague.saveCurrentLeague();
		refreshView();
	}
}
