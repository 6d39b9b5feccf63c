/*
 * Hides its game object once Google Play is connected. If the service is missing or already
 * connected at Start, the object is hidden immediately; otherwise it waits for the success
 * handler, hides, and unsubscribes. OnDestroy also unsubscribes so the service does not keep
 * calling a destroyed object.
 */
using UnityEngine;

public class HideWhenGPlayReady : MonoBehaviour
{
     private bool _destroyed;

     void Start()
     {
          if (GPlayService.instance != null && !GPlayService.instance.isReady)
          {
               GPlayService.instance.OnConnectSuccessHandler += onConnect;
          }
          else
          {
               this.gameObject.SetActive(false);
          }

     }

     void onConnect()
     {
          // Guards a success callback that arrives after destruction.
          if (_destroyed)
          {
               return;
          }
          this.gameObject.SetActive(false);
          GPlayService.instance.OnConnectSuccessHandler -= onConnect;
     }

     void OnDestroy()
     {
          _destroyed = true;
          if (GPlayService.instance != null)
          {
               GPlayService.instance.OnConnectSuccessHandler -= onConnect;
          }
     }
}
