/*
 * Lazily created holder of event definitions parsed from XML. initData rebuilds the list and the
 * id lookup from each event node and drops incomplete entries, entries with unknown teams and
 * entries with no reward. It caps rewards, converts end dates to seconds and sets inited.
 * getEventList and getEventVO read the results, and EventVO derives a suggested level from its two
 * teams.
 */
using System;
using System.Collections.Generic;
using XmlParser;
using UnityEngine;

public class EventConfProxy
{
    private static EventConfProxy _instance;

    private bool _inited = false;

    public string eventDate ;

    public string eventEndDate ;

    double _endSeconds;

    List<EventVO> _eventList = new List<EventVO>();


    Dictionary<string, EventVO> _dic = new Dictionary<string, EventVO>();

    public static EventConfProxy instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventConfProxy();
            }
            return _instance;
        }
    }

    public bool inited
    {
        get { return _inited; }
    }

    public void initData(string xmlText)
    {

        // New collections each call, so reloading replaces the data instead of adding to it, and
        // holders of the old list keep the old data.
        _dic = new Dictionary<string, EventVO>();
        _eventList = new List<EventVO>();

        XMLParser parser = new XMLParser();
        XMLNode node = parser.Parse(xmlText);
        XMLNodeList list = node.GetNodeList("Events>0>event");

        int nums = list.Count;

        for (int i = 0; i < nums; i++)
        {
            XMLNode p = list[i] as XMLNode;

            EventVO vo = new EventVO();

            if (p.GetValue("name>0>_text") != null)
            {
                vo.name = p.GetValue("name>0>_text");
            }

            if (p.GetValue("id>0>_text") != null)
            {
                vo.id = p.GetValue("id>0>_text");
            }

            if (p.GetValue("endDate>0>_text") != null)
            {
                vo.endDate = p.GetValue("endDate>0>_text");
            }

            if (p.GetValue("team1>0>_text") != null)
            {
                // Text that is not numeric throws out of initData, leaving the collections partly
                // filled and _inited as it was.
                vo.team1 = int.Parse(p.GetValue("team1>0>_text"));
            }

            if (p.GetValue("team2>0>_text") != null)
            {
                vo.team2 = int.Parse(p.GetValue("team2>0>_text"));
            }

            if (p.GetValue("award>0>_text") != null)
            {
                vo.awardCoins = int.Parse(p.GetValue("award>0>_text"));
            }
            if (p.GetValue("cost>0>_text") != null)
            {
                vo.costGems = int.Parse(p.GetValue("cost>0>_text"));
            }

            if (p.GetValue("haveET>0>_text") != null)
            {
                // Only the value 1 means true.
                vo.haveET = int.Parse(p.GetValue("haveET>0>_text")) == 1 ? true : false;
            }

            if (p.GetValue("exp>0>_text") != null)
            {
                vo.exp = int.Parse(p.GetValue("exp>0>_text"));
            }

            // An entry needs an id, an end date, a name and two non-zero team ids.
            if (string.IsNullOrEmpty(vo.id) || string.IsNullOrEmpty(vo.endDate) || vo.team1 == 0 || vo.team2 == 0 || string.IsNullOrEmpty(vo.name))
            {
                continue;
            }
            // At least one reward, coins or exp, is needed.
            if (vo.awardCoins == 0 && vo.exp == 0)
            {
                continue;
            }

            // Both teams must resolve, which suggestLv relies on later.
            if (TeamsConfigProxy.instance.getTeamVOByID(vo.team1) == null || TeamsConfigProxy.instance.getTeamVOByID(vo.team2) == null)
            {
                continue;
            }
            vo.endSeconds = strToSeconds(vo.endDate);

            // Coins are capped at 3000 and exp at 500.
            if (vo.awardCoins > 3000)
            {
                vo.awardCoins = 3000;
            }
            if (vo.exp > 500)
            {
                vo.exp = 500;
            }

            // For a duplicate id, the lookup keeps the last entry while the list keeps all of
            // them.
            _dic[vo.id] = vo;
            _eventList.Add(vo);
        }
        _inited = true;
    }

    public List<EventVO> getEventList()
    {
        return _eventList;
    }

    public EventVO getEventVO(string eventID)
    {
        EventVO vo = null;
        if (eventID != null)
        {
            _dic.TryGetValue(eventID, out vo);
        }
        return vo;
    }

    /// <summary>
    /// Expects three dot-separated parts: year, month, day. The result counts seconds from
    /// GMTTimer.initDate to the start of the next day. Any other part count returns 0.
    /// </summary>
    public double strToSeconds(string endDateStr)
    {
        string[] spList = endDateStr.Split('.');
        if (spList.Length == 3)
        {
            DateTime endDate = new DateTime(int.Parse(spList[0]), int.Parse(spList[1]), int.Parse(spList[2]));
            endDate = endDate + new TimeSpan(24, 0, 0);// 合赛事到第二天的0时
            TimeSpan timeSpan = endDate - GMTTimer.initDate;
            double s_seconds = timeSpan.TotalSeconds;
            return s_seconds;
        }
        else
        {
            return 0;
        }
    }
}


public class EventVO
{
    public string id;
    public string name;
    public int team1;
    public int team2;
    public string endDate;
    public int awardCoins;
    public int costGems = 2;
    public bool haveET;
    public int exp;
    public double endSeconds;

    /// <summary>
    /// Based on the weaker team's clamped ability: 80 or more gives 35, then 5 less for each step
    /// of 10 down to 40 or more giving 15, and anything lower gives 10. Abilities 72 and 55 give
    /// 20.
    /// </summary>
    public int suggestLv
    {
        get
        {
            float clampled1 = TeamsConfigProxy.instance.getTeamVOByID(this.team1).clampledAblity;
            float clampled2 = TeamsConfigProxy.instance.getTeamVOByID(this.team2).clampledAblity;
            float min = Mathf.Min(clampled1, clampled2);

            int level;

            if (min >= 80)
            {
                level = 35;
            }
            else if (min >= 70)
            {
                level = 30;
            }
            else if (min >= 60)
            {
                level = 25;
            }
            else if (min >= 50)
            {
                level = 20;
            }
            else if (min >= 40)
            {
                level = 15;
            }
            else if (min >= 30)
            {
                level = 10;
            }
            else
            {
                level = 10;
            }

            return level;
        }
    }
}
