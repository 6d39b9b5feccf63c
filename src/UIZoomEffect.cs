using DG.Tweening;
using UnityEngine;

/// <summary>
/// Zooms its panel in when it starts; hide zooms it out and, unless told not to, destroys the
/// whole view at the end.
/// </summary>
public class UIZoomEffect : MonoBehaviour
{
	public float duration = 0.4f;

	private bool _hiding;

	void Start()
	{
		if (_hiding)
		{
			return;
		}
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, duration).SetEase(Ease.OutBack);
	}

	public void hide(bool destroy = true)
	{
		_hiding = true;
		DOTween.Kill(transform);
		transform.DOScale(0f, duration).SetEase(Ease.InBack).OnComplete(() =>
		{
			if (destroy)
			{
				Destroy(transform.root.gameObject);
			}
		});
	}
}
