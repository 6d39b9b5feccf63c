using System;

/// <summary>
/// Details of a pair of shoes in the shop.
/// </summary>
public class ShoesDetailView : ItemDetailView
{
	public static ShoesDetailView create(ShoesVO vo, Action buyByCoins, Action buyByGems, Action buyByCash)
	{
		return create<ShoesDetailView>("ui/league/ShoesDetailView", vo, buyByCoins, buyByGems, buyByCash);
	}
}
