using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Challenge mission list opened from StartView: one button a page of levels (onPage starts it) and
/// a way back.
/// </summary>
public class ChooseMissionView : MonoBehaviour
{
    public static ChooseMissionView create()
    {
        return Object.Instantiate(Resources.Load<GameObject>("ui/league/ChooseMissionView")).GetComponent<ChooseMissionView>();
    }

    void Start()
    {
        foreach (int page in LevelManager.instance.levelList.Select(p => p.page).Distinct())
        {
            transform.Find("Panel/page" + page + "/Text").GetComponent<Text>().text = LM.getText("page_", page);
        }
    }

    public void onPage(int page)
    {
        new StartChallengeCommand().excute(page);
    }

    public void close()
    {
        Destroy(gameObject);
    }
}
