using UnityEngine;

/// <summary>
/// Starts a match: takes one energy unless an unlimited energy item is in use, and records the
/// active boosts on the session.
/// </summary>
public class StartMatchCommand
{
    public void excute()
    {
        if (!CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
        {
            //cost energy for starting the league
            EnergyControler.instance.costOneEnergy(true);
        }

        LeagueSession.instance.expBoost = this.getExpBoost();
        LeagueSession.instance.coinBoost = this.getCoinBoost();

    }

    private BoostVO getExpBoost()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        // The first boost in use that is not a coin boost counts as the experience boost.
        BoughtItemVO boughtBoost = vo.usingItems.Find(p => p.item.type == TYPE.BOOST && !(p.item as BoostVO).isBoostCoin);
        if (boughtBoost != null && !boughtBoost.expired) { return boughtBoost.item as BoostVO; }

        // With no boost or an expired one, a default BoostVO is returned instead of null.
        return new BoostVO();
    }

    private BoostVO getCoinBoost()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        // The first boost in use marked as a coin boost; expired means the default is returned.
        BoughtItemVO boughtBoost = vo.usingItems.Find(p => p.item.type == TYPE.BOOST && (p.item as BoostVO).isBoostCoin == true);
        if (boughtBoost != null && !boughtBoost.expired) { return boughtBoost.item as BoostVO; }

        return new BoostVO();
    }
}
