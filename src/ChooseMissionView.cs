using UnityEngine;

/// <summary>
/// Challenge mission list opened from StartView.
/// </summary>
public class ChooseMissionView : MonoBehaviour
{
    public static ChooseMissionView create()
    {
        return Object.Instantiate(Resources.Load<GameObject>("ui/league/ChooseMissionView")).GetComponent<ChooseMissionView>();
    }
}
