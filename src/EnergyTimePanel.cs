/*
 * Shows the time left in a 24-hour window that starts at the league's noLimitEnergyStartTime,
 * rewritten into the child named Text from Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyTimePanel : MonoBehaviour
{
	float _startTime = 0;
	void Update ()
	{

		if (Time.time - _startTime > 1)
		{
			tick ();
		}
	}

    public void tick()
    {
        if (GMTTimer.instance == null || CookieForLeague.currentLeagueData == null)
        {
            return;
        }
        double seconds = GMTTimer.instance.nowLocalSeconds;
        double lastChange = CookieForLeague.currentLeagueData.noLimitEnergyStartTime;

        double pastSec = seconds - lastChange;
        // 86400 seconds is one day, so 3600 seconds passed leaves 82800. After a full day the
        // value goes negative.
        double leftSeconds = 86400 - pastSec;

        transform.Find("Text").GetComponent<Text>().text = TimeUtil.GetTimeString((long)leftSeconds);
    }
}
