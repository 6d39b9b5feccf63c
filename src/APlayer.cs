/*
 * Base player body that caches its SimpleAni and tracks ground contact through collision
 * callbacks. Touching the ground layer zeroes vertical velocity and sets ground, and leaving a
 * ground collider clears it. Subclasses extend Awake, Start, OnCollisionEnter and isFriend.
 */
using UnityEngine;

public class APlayer : MonoBehaviour {

    public float maxSpd = 5;
    public bool canRotate = true;
    protected bool _isFriend;
    public virtual bool isFriend
    {
        get
        {
            return _isFriend;
        }
        set
        {
            _isFriend = value;
        }
    }

    public bool isKeeper;
    public bool disableAni;
    protected SimpleAni _ani;

    protected virtual void Awake()
    {
        _ani = transform.Find("body").GetComponent<SimpleAni>();
        // The layer index is resolved once in Awake so that the collision handlers here and in
        // subclasses can compare layers cheaply.
        groundLayer = LayerMask.NameToLayer("ground");
    }
	// Use this for initialization
    protected virtual void Start()
    {
        
    }

    public bool ground = true;
    protected int groundLayer;

    protected virtual void OnCollisionEnter(Collision collision)
    {
        foreach (var item in collision.contacts)
        {
            if (item.otherCollider.gameObject.layer == groundLayer)
            {
                // Only the first ground contact is acted on. Clearing y keeps the horizontal
                // motion, and the break skips the remaining contacts.
                var vel = GetComponent<Rigidbody>().velocity;
                vel.y = 0;
                GetComponent<Rigidbody>().velocity = vel;
                ground = true;
                break;
            }
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        // Leaving any single ground collider clears ground, even if the body still touches another
        // ground collider.
        if (collisionInfo.transform.gameObject.layer == groundLayer)
        {
            ground = false;
        }
    }
}
