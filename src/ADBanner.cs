/*
 * Sets the ad manager's banner-visible flag while this component exists, unless ads are turned
 * off, and clears it when the component is destroyed.
 */
using UnityEngine;

public class ADBanner : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        if(Cookie.noAds)
        {
            return;
        }
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = true;
        }
	}
	
    void OnDestroy()
    {
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = false;
        }
    }
}
