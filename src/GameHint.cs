using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short coloured message that floats up and goes away by itself.
/// </summary>
public class GameHint : MonoBehaviour
{
	public static GameHint create(string msg, Color color)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/GameHint");
		GameObject go = GameObject.Instantiate(prefab);
		GameHint hint = go.GetComponent<GameHint>();
		Text txt = hint.transform.Find("Text").GetComponent<Text>();
		txt.text = msg;
		txt.color = color;
		hint.transform.DOLocalMove(hint.transform.localPosition + Vector3.up * 100, 1.5f).OnComplete(() =>
		{
			Destroy(go);
		});
		return hint;
	}
}
