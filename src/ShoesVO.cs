/// <summary>Shoes: each flag is a buff they give while worn (ShoesBuff).</summary>
public class ShoesVO : ItemVO
{
    public bool power;
    public bool spin;
    public bool drop;
    public bool volly;
    public bool dribble;
    public bool superPower;
    public bool addCoinWhenWin;
}
