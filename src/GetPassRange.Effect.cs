using DG.Tweening;
using UnityEngine;

/// <summary>
/// The ring grows in when it appears and shrinks away once, when the shot is taken.
/// </summary>
public partial class GetPassRange
{
     void show()
     {
          transform.localScale = Vector3.zero;
          transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
     }

     void hide()
     {
          if (_hiding)
          {
               return;
          }
          _hiding = true;
          DOTween.Kill(transform);
          transform.DOScale(0f, 0.3f);
     }
}
