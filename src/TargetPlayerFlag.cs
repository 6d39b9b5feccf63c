/*
 * Component holding one public flag, hitBall, which starts false and is never changed here.
 */
using UnityEngine;

public class TargetPlayerFlag : MonoBehaviour 
{
	public bool hitBall = false;
}
