using UnityEngine;

/// <summary>
/// Start screen offering challenge and academy modes.
/// </summary>
public class StartView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = GameConfig.FRAME_RATE;
    }

    public void goChallenge()
    {
        ChooseMissionView.create();
    }

    public void goAcademy()
    {
        new StartAcademyCommand().excute();
    }
}
