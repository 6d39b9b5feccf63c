/// <summary>
/// Opens the shop at its coin tab, or its gem tab, over the screen that asked (no way back to the
/// hub from it). The replay shop shows the top bar again itself after this.
/// </summary>
public class ShowBuyCoinViewCommand
{
	public void excute(bool fromReplays, bool gems = false)
	{
		ItemView.create(gems ? ItemView.GEMS_TAB : ItemView.COINS_TAB, false);
	}
}
