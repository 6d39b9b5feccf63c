/// <summary>
/// The name SubmitScoreView gives to StatisticsUtil.getTotalRecordInfo's result (AutoPlay calls it
/// TotalRecordInfo), so one object serves both.
/// </summary>
public class TotalLeagueRecordInfo : TotalRecordInfo
{
}
