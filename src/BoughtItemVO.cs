/// <summary>
/// An owned item; the same object sits in usingItems while it is equipped.
/// </summary>
public class BoughtItemVO
{
	public int itemID;
	public bool useRoundsExpire;
	public int leftRounds;
	public bool useTimeExpire;
	/// <summary>GMTTimer local seconds when it was bought.</summary>
	public double startTime;
	public int totalUsedRounds;

	public ItemVO item
	{
		get { return find(itemID); }
	}

	/// <summary>Shoes and boosts from ItemConfProxy, the other items (2xx) from OtherItemConProxy.</summary>
	public static ItemVO find(int id)
	{
		return ItemConfProxy.instance.getItemVOByID(id) ?? OtherItemConProxy.instance.itemList.Find(p => p.id == id);
	}

	/// <summary>Seconds left of a time-limited item.</summary>
	public double leftTime
	{
		get { return item.totalSeconds - (GMTTimer.instance.nowLocalSeconds - startTime); }
	}

	public bool expired
	{
		get { return (useRoundsExpire && leftRounds <= 0) || (useTimeExpire && leftTime <= 0); }
	}
}
