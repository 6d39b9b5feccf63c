using DG.Tweening;
using UnityEngine;

/// <summary>
/// The pip animations of Energybar: a pip's light pops in when it turns on and shrinks away
/// when it turns off.
/// </summary>
public partial class Energybar
{
    void show(Transform pip)
    {
        DOTween.Kill(pip);
        pip.localScale = Vector3.zero;
        pip.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    void hide(Transform pip)
    {
        DOTween.Kill(pip);
        pip.DOScale(0f, 0.3f);
    }
}
