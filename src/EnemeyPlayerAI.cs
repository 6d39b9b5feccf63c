/// <summary>
/// Defender AI; its abilities are set from the opponent's strength when it starts.
/// </summary>
public class EnemeyPlayerAI : BaseAI
{
    public float reactTime;
    public float taclePassReactDis;
    public float maxSpd;
    public float slideTackeRatio;
    public float collideBallNoReactTime;

    void Start()
    {
        // A player handed over from AvoidBallAI animates again.
        GetComponent<BasePlayer>().disableAni = false;
        new InitEnemeyPlayerAbility().InitEnemeyPlayerAI(this);
    }
}
