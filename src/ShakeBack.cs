using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shakes the body when the ball hits it, harder for a faster ball.
/// </summary>
public class ShakeBack : MonoBehaviour
{
    public float maxStrength = 0.3f;

    public void onHit(Vector3 hitPos, Vector3 velocity)
    {
        transform.DOShakePosition(0.3f, Mathf.Min(maxStrength, velocity.magnitude * 0.01f), 10);
    }
}
