using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// Writes careers to PlayerPrefs on one worker thread; instance is non-null while it runs. Only the
/// newest text of each slot waits, so an older text never lands after a newer one.
/// </summary>
public class SaveLeagueThread
{
	public static SaveLeagueThread instance;

	/// <summary>Slot to its newest text not yet written; locked on itself.</summary>
	static readonly Dictionary<int, string> _pending = new Dictionary<int, string>();

	public static void run(int slot, string data)
	{
		lock (_pending)
		{
			_pending[slot] = data;
			if (instance != null) return;
			instance = new SaveLeagueThread();
		}
		new Thread(work).Start();
	}

	/// <summary>
	/// Writes at once and drops the slot's pending text, under the lock the worker writes under,
	/// so no older text can land after this one.
	/// </summary>
	public static void writeNow(int slot, string data)
	{
		lock (CookieForLeague._lock)
		{
			lock (_pending) _pending.Remove(slot);
			CookieForLeague.write(slot, data);
		}
	}

	static void work()
	{
		while (true)
		{
			lock (CookieForLeague._lock)
			{
				KeyValuePair<int, string> next;
				lock (_pending)
				{
					if (_pending.Count == 0)
					{
						instance = null;
						return;
					}
					next = _pending.First();
					_pending.Remove(next.Key);
				}
				CookieForLeague.write(next.Key, next.Value);
			}
		}
	}
}
