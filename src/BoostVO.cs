/// <summary>
/// A boost: extra exp (expBoost × the match exp) or, if isBoostCoin, extra coins per match,
/// goal and assist; a free energy every freeEnergyRound rounds (0 = never). new BoostVO() is
/// the neutral boost.
/// </summary>
public class BoostVO : ItemVO
{
    public float expBoost;
    public bool isBoostCoin;
    public int addSalary;
    public int addGoalAward;
    public int addAssistAward;
    public int freeEnergyRound;
}
