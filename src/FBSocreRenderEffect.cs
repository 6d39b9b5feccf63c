using DG.Tweening;
using UnityEngine;

/// <summary>
/// Unfolds a list row or score slot when it starts; hide folds it away.
/// </summary>
public class FBSocreRenderEffect : MonoBehaviour
{
	public float duration = 0.3f;

	void Start()
	{
		transform.localScale = new Vector3(1, 0, 1);
		transform.DOScale(1f, duration);
	}

	public void hide()
	{
		DOTween.Kill(transform);
		transform.DOScale(new Vector3(1, 0, 1), duration);
	}
}
