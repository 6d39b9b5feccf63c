/*
 * When the ball hits this model, it calls ShakeBack with the contact point and three times the
 * ball's velocity.
 */
using UnityEngine;

public class PlayerModel : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "ball")
		{
			GetComponent<ShakeBack>().onHit(collision.transform.position, collision.rigidbody.velocity * 3);
		}
	}
}
