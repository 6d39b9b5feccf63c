/// <summary>
/// The entry of one saved replay in a slot's replay list.
/// </summary>
public class ReplaySimpleData
{
}
