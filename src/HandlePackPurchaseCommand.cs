using UnityEngine;

/// <summary>
/// Grants a fixed bundle for a pack purchase: gems, coins, item entries, energy and clothing flags
/// and ad removal, whatever productID is passed. The gem and coin changes do not save on their own,
/// so the single save at the end stores the whole bundle; the pack notification follows 0.1 seconds
/// later.
/// </summary>
public class HandlePackPurchaseCommand
{

     public void excute(string productID)
     {
          GemsUtil.changeGems(50, false);
          CoinUtil.changeCoin(5000, false);

          CookieForLeague.currentLeagueData.addFreeItem(105, 100);
          CookieForLeague.currentLeagueData.addUsingItem(105);

          CookieForLeague.currentLeagueData.energyRecoverFast = true;
          CookieForLeague.currentLeagueData.moreClothes = true;
          CookieForLeague.currentLeagueData.addItem(18);
          CookieForLeague.currentLeagueData.addUsingItem(18);

          LeagueSession.instance.onItemAdd();

          // Ad removal is stored in Cookie, separate from the league data saved next.
          Cookie.noAds = true;

          CookieForLeague.saveCurrentLeague(false);
          DelayCall.call((object p) =>
          {
            LeagueSession.instance.onBuyPack();
          }, 0.1f);

     }
}
