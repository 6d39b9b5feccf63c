using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// What HandleEndOfLeagueRoundThread and HandleEndOfCupRoundThread share: a kept object of the
/// subclass's name runs the work on a worker thread (or at once when useThread is false; an
/// exception on the thread is logged), and on the main thread, from Update once the work is done,
/// the object goes, finished() runs and then onDone.
/// </summary>
public abstract class HandleEndOfRoundThread : MonoBehaviour
{
	Action _onDone;
	volatile bool _done;

	protected static T create<T>(Action onDone) where T : HandleEndOfRoundThread
	{
		T h = new GameObject(typeof(T).Name).AddComponent<T>();
		DontDestroyOnLoad(h.gameObject);
		h._onDone = onDone;
		return h;
	}

	protected void work(Action handle, bool useThread)
	{
		if (!useThread)
		{
			handle();
			finish();
			return;
		}
		new Thread(() =>
		{
			try
			{
				handle();
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
			_done = true;
		}).Start();
	}

	/// <summary>Clears the subclass's instance (and whatever else it does when done).</summary>
	protected abstract void finished();

	void Update()
	{
		if (_done) finish();
	}

	void finish()
	{
		_done = false;
		Destroy(gameObject);
		finished();
		if (_onDone != null) _onDone();
	}
}
