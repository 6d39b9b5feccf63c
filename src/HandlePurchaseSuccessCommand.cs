/*
 * Applies a completed store purchase by finding the product in the gem catalogue, then other
 * items, then the item config, in that order. Each branch grants its contents and sets a display
 * name; a non-empty name ends in a success alert. Nothing happens without current league data, and
 * an unknown product only logs an error event.
 */
using UnityEngine;

public class HandlePurchaseSuccessCommand
{
     public void excute(string productID)
     {
          // No league loaded means nowhere to store the grant, so the purchase is ignored here.
          if (CookieForLeague.currentLeagueData == null)
          {
               return;
          }

          string name = string.Empty;

          if (GemsItemProxy.instance.getVOByProductID(productID) != null)
          {
               name = GemsItemProxy.instance.getVOByProductID(productID).name;

               // Gem purchases save straight away through changeGems with saveNow set.
               int gemsNum = GemsItemProxy.instance.getVOByProductID(productID).num;

               GemsUtil.changeGems(gemsNum, true);
          }
          else if (OtherItemConProxy.instance.getItemByProductID(productID) != null)
          {
               OtherItemVO vo = OtherItemConProxy.instance.getItemByProductID(productID);

               name = vo.name;

               if (vo.noAds)
               {
                    Cookie.noAds = true;
               }

               if (vo.energyRecoverFast)
               {
                    CookieForLeague.currentLeagueData.energyRecoverFast = true;
                    CookieForLeague.saveCurrentLeague(true);
               }

               if (vo.noEnergyLimit)
               {
                    CookieForLeague.currentLeagueData.noLimitEnergyStartTime = GMTTimer.instance.nowLocalSeconds;
                    // Server time is recorded as 0 when the timer is not ready, leaving only the
                    // local start time meaningful.
                    CookieForLeague.currentLeagueData.noLimitEnergyStartServerTime =  GMTTimer.instance.isReady ? GMTTimer.instance.nowServerSeconds : 0;
                    CookieForLeague.currentLeagueData.haveNoLimitEnergyItem = true;

                    // Fills energy to the maximum as part of the unlimited energy grant.
                    EnergyControler.instance.addEnergy(EnergyControler.MAX_ENERGY, false);
                    CookieForLeague.saveCurrentLeague(true);

                    LeagueSession.instance.onItemAdd();
               }
          }
          else
          {
               var itemVO = ItemConfProxy.instance.getItemByProductID(productID);

               if (itemVO == null)
               {
                    AM.instance.logEvent("error_product", productID);
                    return;
               }

               // Only types 3 and 1 grant anything; any other type leaves name empty, so no alert
               // appears.
               switch (itemVO.type)
               {
                    case 3:
                         name = LM.getText("legend_pack");
                         new HandlePackPurchaseCommand().excute(productID);
                         break;
                    case 1:
                         // Looked up again by item ID to get the full item data; a missing entry
                         // grants nothing.
                         var shoesVO = ItemConfProxy.instance.getItemVOByID(itemVO.id);
                         if (shoesVO != null)
                         {
                              name = shoesVO.name;
                              CookieForLeague.currentLeagueData.addItem(shoesVO.id);
                              CookieForLeague.currentLeagueData.addUsingItem(shoesVO.id);
                              CookieForLeague.saveCurrentLeague(false);
                              LeagueSession.instance.onItemAdd();
                              AchievementUtil.unlock("YOUR_ACHIEVEMENT_ID_BECOME_FASHION");
                         }
                         break;
               }
          }

          // Name stays empty for failed lookups, so the alert appears only when something was
          // granted.
          if (!string.IsNullOrEmpty(name))
          {
               Alert.create(LM.getText("buySuccess", name));
          }
     }
}
