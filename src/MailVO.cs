/// <summary>
/// A message in the player's inbox.
/// </summary>
public class MailVO
{
	public string title;
	public string content;
	public bool readed;
}
