/*
 * Goalkeeper body. Each frame it chooses the run or stand animation from ground contact and speed.
 * Ground contacts damp its motion whenever the body tilts 88 degrees or more from upright. Start
 * marks it as an opponent and freezes rotation about X and Z.
 */
using UnityEngine;

public class BaseKeeper : APlayer
{
    private Rigidbody _playerRig;

    protected override void Start()
    {
        base.Start();
        _isFriend = false;
        _playerRig = GetComponent<Rigidbody>();
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
        stand();
    }

    /// <summary>
    /// Counts consecutive stand calls; run resets it to 0.
    /// </summary>
    private int _standFrame = 0;
    public void stand()
    {
        _ani.playAni("stand", false);
        _standFrame++;
    }
    public void run()
    {
        _ani.playAni("run",true);
        _standFrame = 0;
    }

    public void layDown()
    {
        _ani.playAni("laydown", false);
    }
    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
        foreach (var item in collision.contacts)
        {
            if (item.otherCollider.gameObject.layer == groundLayer)
            {
                dontBounceKeeper();
                break;
            }
        }
    }
    void OnCollisionStay(Collision collisionInfo)
    {
        foreach (var item in collisionInfo.contacts)
        {
            if (item.otherCollider.gameObject.layer == groundLayer)
            {
                dontBounceKeeper();
                break;
            }
        }
    }

    void dontBounceKeeper()
    {
        // Angle between world up and the body's up. At 88 degrees or more the body is nearly flat,
        // and each ground contact frame halves velocity and cuts spin by 10 percent.
        float angle = Vector3.Angle(Vector3.up, transform.up);
        if (Mathf.Abs(angle) >= 88)
        {
            
            _playerRig.angularVelocity *= 0.9f;
            _playerRig.velocity *= 0.5f;
        }
    }
    void LateUpdate()
    {
        if (!disableAni)
        {
            var vel = _playerRig.velocity;
            // For the first five stand frames after a run, or after animation is re-enabled, stand
            // is kept even above 1.2 speed. From the sixth frame on, run can resume.
            bool bodyStand = _standFrame > 0 && _standFrame <= 5;
            if (ground && vel.magnitude > 1.2f && !bodyStand)
            {
                run();
            }
            else if(ground)
            {
                stand();
            }
        }
        else
        {
            // Reset so that the five-frame stand hold starts over when animation is enabled again.
            _standFrame = 0;
        }
    }
}
