/// <summary>
/// A club's offer for next season and how far it can be negotiated.
/// </summary>
public class PendingContractVO
{
	public int team;
	public ContractVO contract;
	public int orgSalary;
	public int orgTransferFee;
	public int maxSalary;
	public int maxTransferFee;
	public bool closed;
	public bool teamAccepted;
}
