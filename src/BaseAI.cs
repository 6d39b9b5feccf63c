/*
 * Base for player AI states. It caches the ball, the goal and the body animator, and setAI
 * replaces this AI with another component. It also runs delayed callbacks whose clock only
 * advances once the shot is taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseAI : MonoBehaviour {

    protected SimpleAni _ani;
    protected GameObject _ball;
    protected GameObject _door;

    /// <summary>
    /// Destroy takes effect at the end of the frame, so this component keeps running for the rest
    /// of the frame while the new one is added. The caller gets the new component back.
    /// </summary>
    public T setAI<T>() where T : MonoBehaviour
    {
        Destroy(this);
        return gameObject.AddComponent<T>();
    }

    protected virtual void Awake()
    {
        _ball = GameObject.FindGameObjectWithTag("ball");
        _door = GameObject.FindGameObjectWithTag("door");

        Transform body = transform.Find("body");
        _ani = body.GetComponent<SimpleAni>();
    }
	

    public void delayTo(System.Action onComplete,float time)
    {
        StartCoroutine(delayTick(onComplete, time));
    }
    /// <summary>
    /// Time accumulates only on frames where shooted is true, so a one-second delay started before
    /// the shot fires one second after it. Destroying the component stops the coroutine, and the
    /// callback never runs.
    /// </summary>
    private IEnumerator  delayTick(System.Action onComplete, float time)
    {
        float passedTime = 0;
        while(true)
        {
            if(GameSession.instance.shooted)
            {
                passedTime += Time.deltaTime;
            }
            if(passedTime >= time)
            {
                if(onComplete != null)
                {
                    onComplete();
                }
                yield break;
            }
            yield return null;
        }
    }
}
