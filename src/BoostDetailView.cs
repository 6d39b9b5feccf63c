using System;

/// <summary>
/// Details of a boost in the shop.
/// </summary>
public class BoostDetailView : ItemDetailView
{
	public static BoostDetailView create(BoostVO vo, Action buyByCoins, Action buyByGems, Action buyByCash)
	{
		return create<BoostDetailView>("ui/league/BoostDetailView", vo, buyByCoins, buyByGems, buyByCash);
	}
}
