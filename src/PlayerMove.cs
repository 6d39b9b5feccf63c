/*
 * Moves and turns a player on the ground plane through its Rigidbody. Start must cache the body
 * and transform before moveUpdate is called. moveUpdate is called each frame: it sets a horizontal
 * velocity toward the target, slows down when turning sharply, and returns true once the target is
 * reached.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
	private Rigidbody _rig;
	private Transform _myTrans;

	public GameObject chaseTarget;

	public float rotateSpd = 10;

	private void Start()
	{
		_rig = GetComponent<Rigidbody>();
		_myTrans = transform;
	}

	// true: move finished. false: not finished. 
	public bool moveUpdate(Vector3 targetPos, float maxSpd = 5, float keepDis = 0, ArriveMoveEnum arriveMoveType = ArriveMoveEnum.IMMDIATELY_STOP, bool ignoreRotation = false)
	{
		Vector3 dirV3 = targetPos - _myTrans.position;
		dirV3.y = 0;
		float disOri = dirV3.magnitude;
		Vector3 dir = dirV3.normalized;
		Vector3 oriDir = dir;

		// keepDis stops short of the target. With the target 5 m away and keepDis 2, the target
		// moves to 3 m away. When keepDis is at least the distance, the player is already there.
		if (keepDis > 0)
		{
			if (keepDis < disOri)
			{
				targetPos -= dir * keepDis;
			}
			else
			{
				targetPos = _myTrans.position;
			}
			dirV3 = targetPos - _myTrans.position;
			dirV3.y = 0;
			disOri = dirV3.magnitude;
			dir = dirV3.normalized;
		}

		if (dir == Vector3.zero)
		{
			// On arrival, the player keeps turning toward the original direction only once it is
			// almost still.
			if (_rig.velocity.magnitude < 1 && !ignoreRotation) { rotateToMoveDir(oriDir); }

			return true;
		}

		float time = Time.deltaTime;
		float shouldMovedDis = maxSpd * time;

		float factor = 1;
		if (!ignoreRotation)
		{
			factor = rotateToMoveDir(dir);
			// The turn factor maps from 0..1 to 0.5..1, so even a sharp turn keeps half the speed.
			factor = 0.5f + factor * 0.5f;
		}

		float realResSpd = factor * maxSpd;

		float arriveRadius = 1.0f;
		// ARRIVE_SLOW scales the speed by the distance inside 1 m, so 0.4 m away moves at 40%.
		if (arriveMoveType == ArriveMoveEnum.ARRIVE_SLOW && disOri < arriveRadius)
		{
			float ratio = disOri / arriveRadius;
			realResSpd *= ratio;
		}

		Vector3 virtulPos = _myTrans.position + dir * shouldMovedDis * 2;
		// The check looks at a point two frames of travel ahead. A dot product of 0 or less means
		// the target lies between here and that point, which counts as arrived.
		if (Vector3.Dot(targetPos - _myTrans.position, targetPos - virtulPos) <= 0)
		{
			if (arriveMoveType == ArriveMoveEnum.IMMDIATELY_STOP)
			{
				stopMoveNow();
			}
			else
			{
				decelerate();
			}

			return true;
		}

		// Speed is capped so one frame's move cannot pass the target.
		if (realResSpd * time > disOri)
		{
			realResSpd = disOri / time;
		}

		_rig.velocity = dir * realResSpd;

		return false;
	}

	private float rotateToMoveDir(Vector3 dir)
	{
		looAtDirection(dir, rotateSpd);

		float dotV = Vector3.Dot(_myTrans.forward, dir);
		float thre = 0.8f;
		// When facing within the threshold, the factor is 1. At a dot of 0, ratio = 1/1.8 ≈ 0.556,
		// and the cubic ease gives about 0.171.
		if (dotV <= thre)
		{
			float ratio = (1 + dotV) / (1 + thre);
			return cubicEaseIn(ratio, 0, 1, 1);
		}

		return 1;
	}
	
	public void stopMoveNow()
	{
		Vector3 spd = _rig.velocity;
		// Only horizontal velocity is cleared, and vertical motion is left as it is.
		spd.x = spd.z = 0;
		_rig.velocity = spd;
	}

	public void decelerate()  // 减速
	{
		Vector3 spd = _rig.velocity;
		// Each call keeps 95% of the horizontal speed.
		spd.x *= 0.95f;
		spd.z *= 0.95f;
		_rig.velocity = spd;
	}

	public void looAtTarget(Vector3 targetPos, float maxRotateSpd = 4)
	{
		Vector3 dir = targetPos - _myTrans.position;
		dir.y = 0;
		looAtDirection(dir, maxRotateSpd);
	}

	public void looAtDirection(Vector3 dir, float maxRotateSpd = 4)
	{
		_myTrans.rotation = Quaternion.RotateTowards(_myTrans.rotation, Quaternion.LookRotation(dir), maxRotateSpd);
	}
	
	private float cubicEaseIn(float t, float b, float c, float d)
	{
		return c * (t /= d) * t * t + b;
	}
}
