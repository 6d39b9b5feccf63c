using DG.Tweening;
using UnityEngine;

/// <summary>
/// The row reveal and the ad button rule of MyMatchResultView.
/// </summary>
public partial class MyMatchResultView
{
    /// <summary>
    /// The +100 coin ad is offered when a reward ad is ready and none was watched in the last two
    /// weeks.
    /// </summary>
    bool needShowAD
    {
        get { return ShowAwardADCommand.haveRewardAds && CookieForLeague.currentLeagueData.totalWeeks - _watchAdRound >= 2; }
    }

    /// <summary>
    /// Rows pop in one after another, 0.3 s apart, each with a dong.
    /// </summary>
    void playRenderEffect(Transform row)
    {
        row.localScale = Vector3.zero;
        row.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetDelay(renderIndex * 0.3f).OnStart(playDongSound);
        renderIndex++;
    }
}
