using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the replay server: it answers at once and holds no replays.
/// </summary>
public class AWSManager
{
    private static AWSManager _instance;
    public static AWSManager instance { get { return _instance ?? (_instance = new AWSManager()); } }

    public void getReplays(Action<List<ReplaySimpleData>> callBack)
    {
        callBack(new List<ReplaySimpleData>());
    }

    public void getGoodReplaysFromXML(Action<List<ReplaySimpleData>> callBack)
    {
        callBack(new List<ReplaySimpleData>());
    }
}
