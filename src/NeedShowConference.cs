using UnityEngine;

public class NeedShowConference : MonoBehaviour {

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// The body is empty, so calling this has no effect.
    /// </summary>
    public void refreshView(LeagueStatusVO vo, EncounterVO evo) {

    }
}
