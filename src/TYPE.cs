/// <summary>ItemType as the int ItemVO.type holds.</summary>
public static class TYPE
{
    public const int BOOST = (int)ItemType.BOOST;
}
