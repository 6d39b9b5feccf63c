/// <summary>
/// Base of everything sold in the shop: a display name and icon (sprite path) and, for gem
/// products, the amount granted.
/// </summary>
public class MoneyItemVO
{
    public int num;

    public virtual string name { get; set; }

    public virtual string icon { get; set; }
}
