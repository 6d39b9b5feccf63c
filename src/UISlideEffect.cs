using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides its panel in from showEffect's side when it starts; hide slides it back out (or out
/// the way a direction gives) and, unless told not to, destroys the whole view at the end.
/// </summary>
public class UISlideEffect : MonoBehaviour
{
	public SlideDirection showEffect = SlideDirection.bottomToTop;
	public Ease hideEase = Ease.InBack;
	public float duration = 0.5f;

	private Vector3 _orgPos;
	private bool _hiding;

	void Awake()
	{
		_orgPos = transform.localPosition;
	}

	void Start()
	{
		// A hide asked for before the first frame wins over the slide in.
		if (_hiding)
		{
			return;
		}
		transform.localPosition = _orgPos + offset(showEffect);
		transform.DOLocalMove(_orgPos, duration).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Slides back to where the show started.
	/// </summary>
	public void hide(bool destroy = true)
	{
		slideTo(_orgPos + offset(showEffect), destroy);
	}

	/// <summary>
	/// Slides out moving in dir.
	/// </summary>
	public void hide(SlideDirection dir, bool destroy = true)
	{
		slideTo(_orgPos - offset(dir), destroy);
	}

	private void slideTo(Vector3 pos, bool destroy)
	{
		_hiding = true;
		DOTween.Kill(transform);
		transform.DOLocalMove(pos, duration).SetEase(hideEase).OnComplete(() =>
		{
			if (destroy)
			{
				Destroy(transform.root.gameObject);
			}
		});
	}

	/// <summary>
	/// Where a panel starts when it moves in dir: one screen the other way.
	/// </summary>
	private static Vector3 offset(SlideDirection dir)
	{
		if (dir == SlideDirection.bottomToTop)
		{
			return new Vector3(0, -Screen.height, 0);
		}
		if (dir == SlideDirection.topToBottom)
		{
			return new Vector3(0, Screen.height, 0);
		}
		return new Vector3(-Screen.width, 0, 0);
	}
}
