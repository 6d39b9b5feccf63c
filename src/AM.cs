using UnityEngine;

/// <summary>
/// Stand-in for the analytics service: each event is written as one log line.
/// </summary>
public class AM
{
    private static AM _instance;
    public static AM instance { get { return _instance ?? (_instance = new AM()); } }

    public void logEvent(string evt, string p1 = null, string p2 = null, long value = 0)
    {
        Debug.Log("AM event " + evt + " " + p1 + " " + p2 + " " + value);
    }
}
