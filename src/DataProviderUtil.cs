using System.Collections.Generic;

public static class DataProviderUtil
{
	/// <summary>
	/// The rows' data for SimpleVList.dataProvider, in the list's order.
	/// </summary>
	public static List<object> getDataProvier<T>(List<T> list)
	{
		return list.ConvertAll(p => (object)p);
	}
}
