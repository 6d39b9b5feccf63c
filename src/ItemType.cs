/// <summary>ItemVO.type of shoes and boosts (3 is the legend pack, which has no name here).</summary>
public enum ItemType
{
    SHOES = 1,
    BOOST = 2,
}
