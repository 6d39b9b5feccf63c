using UnityEngine;

/// <summary>
/// Shown when the dribble tutorial is skipped.
/// </summary>
public class TutoFinishedView : MonoBehaviour
{
    public static TutoFinishedView create()
    {
        return Object.Instantiate(Resources.Load<GameObject>("ui/league/TutoFinishedView")).GetComponent<TutoFinishedView>();
    }
}
