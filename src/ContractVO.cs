/// <summary>
/// A season contract: pay, bonuses and the targets that earn the final award.
/// </summary>
public class ContractVO
{
	public int salary;
	public int transterFee;
	public int goalAward;
	public int assitAward;
	public int finalAward;
	/// <summary>Table position to reach; below 0 = keep the league.</summary>
	public int teamOrder;
	public int goalNum;
	public int assistNum;
	public float goalRatio;
	public float passRatio;
	/// <summary>Cup position to reach; 0 or less = no cup target.</summary>
	public int cupOrder;
}
