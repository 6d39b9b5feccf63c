/*
 * AI state that makes a player dodge the shot. It plays the avoid animation, switches off the
 * collider and physics, and after a random 0.5 to 0.8 seconds, once the shot is taken, restores
 * them and hands control to EnemeyPlayerAI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvoidBallAI : BaseAI {
    private float _startTime;
    private float duration = 1;

    private IEnumerator Start()
    {
        _startTime = Time.time;
        yield return null;
        duration = Random.Range(0.5f, 0.8f);
        GetComponent<BasePlayer>().disableAni = true;
        _ani.playAni("avoidBall", false);

        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;

        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    void Update()
    {
        // The timer runs from Start, not from the shot, so if the shot comes later than the
        // duration, the reset happens on the first frame after the shot.
        if( (Time.time - _startTime >= duration) && GameSession.instance.shooted)
        {
            reset();
        }
    }


    private void reset()
    {
        GetComponent<Collider>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
        setAI<EnemeyPlayerAI>();
    }
}
