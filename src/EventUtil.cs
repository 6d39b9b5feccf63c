/*
 * Static checks for open events. haveEvent and eventNum use the same gates: timer ready, config
 * loaded, events present, league data present and player level at least 10. They then consider
 * events that have not expired and are not among the finished records. isOutDate compares an
 * event's end seconds with server time.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventUtil
{
    public static bool haveEvent
    {
        get
        {
            if (GMTTimer.instance.isReady && EventConfProxy.instance.inited && EventConfProxy.instance.getEventList().Count > 0 && CookieForLeague.currentLeagueData != null && ExpUtil.currentLevel >= 10)
            {
                List<EventVO> list = EventConfProxy.instance.getEventList();
                for (int i = 0; i < list.Count; i++)
                {
                    // An event is finished when a record with the same id is in finishedEvents.
                    if (!isOutDate(list[i]) && CookieForLeague.currentLeagueData.finishedEvents.Find((q) => q.id == list[i].id) == null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Before the config loads nothing counts as expired. After that, an event expires at its end
    /// second exactly, since zero remaining counts.
    /// </summary>
    public static bool isOutDate(EventVO e)
    {
        if (!EventConfProxy.instance.inited)
        {
            return false;
        }
        double eventEndSeconds = e.endSeconds;
        return eventEndSeconds - GMTTimer.instance.nowServerSeconds <= 0;
    }

    /// <summary>
    /// Counts the same events that haveEvent looks for, so haveEvent is true exactly when this is
    /// above zero.
    /// </summary>
    public static int eventNum
    {
        get
        {
            int num = 0;
            if (GMTTimer.instance.isReady && EventConfProxy.instance.inited && EventConfProxy.instance.getEventList().Count > 0 && CookieForLeague.currentLeagueData != null && ExpUtil.currentLevel >= 10)
            {
                List<EventVO> list = EventConfProxy.instance.getEventList();
                for (int i = 0; i < list.Count; i++)
                {
                    if (!isOutDate(list[i]) && CookieForLeague.currentLeagueData.finishedEvents.Find((q) => q.id == list[i].id) == null)
                    {
                        num++;
                    }
                }
            }
            return num;
        }
    }
}
