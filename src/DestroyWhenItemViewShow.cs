/*
 * Destroys its own game object the first time the league session raises its item-view-show event,
 * and unsubscribes when destroyed.
 */
using UnityEngine;

public class DestroyWhenItemViewShow : MonoBehaviour {

	// Use this for initialization
	void Start () {
        LeagueSession.instance.onItemViewShow += onItemViewShow;
	}

    void onItemViewShow(){
        GameObject.Destroy(gameObject);
    }

    void OnDestroy(){
        if(LeagueSession.hasInstance) LeagueSession.instance.onItemViewShow -= onItemViewShow;
    }
}
