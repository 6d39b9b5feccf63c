/// <summary>
/// How ContractDetailView is shown.
/// </summary>
public enum ContractDetailViewType
{
	/// <summary>One of several offers: a ContractMoreView pages through them.</summary>
	MULTIPLE_CONTRACTS
}
