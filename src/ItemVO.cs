/// <summary>
/// A shop item: shoes (ids below 100), boosts (100 up) or other items. It is bought with coins
/// if coins > 0, else with gems if gems > 0, else in the store by productID. totalRounds > 0 or
/// totalSeconds > 0 limits its use; both 0 = never expires.
/// </summary>
public class ItemVO : MoneyItemVO
{
    public int id;
    public int type;
    public string productID;
    public int coins;
    public int gems;
    public int totalRounds;
    public int totalSeconds;
}
