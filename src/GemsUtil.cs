/*
 * Reads and changes the gem balance stored in the current league data, keeping running totals of
 * gems gained and spent alongside the balance, which is clamped at zero.
 */
using UnityEngine;

public class GemsUtil
{
     public static int gems
     {
          get
          {
               return CookieForLeague.currentLeagueData.gems;
          }
     }

     public static void changeGems(int value, bool saveNow = false)
     {
          // Positive values count toward gotGems; zero and negative values go to usedGems, where
          // subtracting a negative adds its size.
          if (value > 0)
          {
               CookieForLeague.currentLeagueData.gotGems += value;
          }
          else
          {
               CookieForLeague.currentLeagueData.usedGems -= value;

          }
          CookieForLeague.currentLeagueData.gems += value;
          // Clamping keeps the balance at zero. Example: balance 3 and change -5 gives usedGems +5
          // and a balance of 0.
          if (CookieForLeague.currentLeagueData.gems < 0)
          {
               CookieForLeague.currentLeagueData.gems = 0;
          }
          // Without saveNow the change stays in memory until some later save of the current
          // league.
          if (saveNow)
          {
               CookieForLeague.saveCurrentLeague(true);
          }
     }
}
