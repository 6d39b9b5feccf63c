/// <summary>
/// Field player body.
/// </summary>
public class BasePlayer : APlayer
{
}
