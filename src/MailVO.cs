/// <summary>
/// A message in the player's inbox.
/// </summary>
public class MailVO
{
	public bool readed;
}
