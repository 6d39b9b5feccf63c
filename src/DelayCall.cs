using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls back after a delay in unscaled time, from a hidden object kept across scenes, so the
/// call still comes when its caller has been destroyed. A delay of 0 calls on the next frame.
/// </summary>
public class DelayCall : MonoBehaviour
{
	static DelayCall _runner;

	class Call
	{
		public float time;
		public Action<object> cb;
		public object param;
	}

	List<Call> _calls = new List<Call>();

	public static void call(Action<object> cb, float delaySeconds, object param = null)
	{
		if (_runner == null)
		{
			GameObject go = new GameObject("DelayCall");
			DontDestroyOnLoad(go);
			_runner = go.AddComponent<DelayCall>();
		}
		_runner._calls.Add(new Call { time = Time.realtimeSinceStartup + delaySeconds, cb = cb, param = param });
	}

	void Update()
	{
		if (_calls.Count == 0) return;
		float now = Time.realtimeSinceStartup;
		if (!_calls.Exists(p => p.time <= now)) return;
		List<Call> due = _calls.FindAll(p => p.time <= now);
		_calls.RemoveAll(p => p.time <= now);
		due.ForEach(p => p.cb(p.param));
	}
}
