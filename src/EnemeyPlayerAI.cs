using UnityEngine;

/// <summary>
/// Defender AI; its abilities are set from the opponent's strength when it starts. reactTime after
/// the shot it runs at maxSpd to its GameStatus target, keeping a step from a teammate it marks,
/// or at the ball once that is within taclePassReactDis. At the end it stops and watches the ball.
/// </summary>
public class EnemeyPlayerAI : BaseAI
{
    public float reactTime;
    public float taclePassReactDis;
    public float maxSpd;
    public float slideTackeRatio;
    public float collideBallNoReactTime;

    bool _reacting;

    void Start()
    {
        // A player handed over from AvoidBallAI animates again.
        GetComponent<BasePlayer>().disableAni = false;
        new InitEnemeyPlayerAbility().InitEnemeyPlayerAI(this);
        delayTo(() => _reacting = true, reactTime);
    }

    void Update()
    {
        PlayerMove move = GetComponent<PlayerMove>();
        if (GameSession.instance.isEnd)
        {
            move.stopMoveNow();
            move.looAtTarget(_ball.transform.position);
            return;
        }
        if (!_reacting) return;
        GameObject target = GameStatus.instance.getFollowTarget(gameObject);
        if (Vector3.Distance(_ball.transform.position, transform.position) < taclePassReactDis) target = _ball;
        if (target != null) move.moveUpdate(target.transform.position, maxSpd, target == _ball ? 0 : 1);
    }
}
