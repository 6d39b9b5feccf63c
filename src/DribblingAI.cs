/// <summary>
/// Dribbling player AI; the DSlider good zone and slow ratio are set from the opponent and skill.
/// </summary>
public class DribblingAI : BaseAI
{
    public float dSliderGoodRatio;
    public float dSliderSlowRatio;

    void Start()
    {
        new InitDribblingAIAiblity().InitDribblingAI(this);
    }
}
