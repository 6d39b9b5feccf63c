using UnityEngine;

/// <summary>
/// Dribbling player AI; the DSlider good zone and slow ratio are set from the opponent and skill.
/// Each DSlider step released in the zone carries the ball STEP m along DribbleDirFinder's best
/// direction (shown by a DashLine); a release outside it loses the ball. After STEPS steps the
/// dribbler shoots at the far post.
/// </summary>
public class DribblingAI : BaseAI
{
    const int STEPS = 3;
    const float STEP = 5, SPD = 6;

    public float dSliderGoodRatio;
    public float dSliderSlowRatio;

    int _index;
    Vector3 _target;
    bool _moving;
    DashLine _line;

    void Start()
    {
        new InitDribblingAIAiblity().InitDribblingAI(this);
        if (GameSession.instance.HoldingBallTeamMate != gameObject) return;
        _line = Instantiate(Resources.Load<GameObject>("prefabs/DashLine")).GetComponent<DashLine>();
        nextStep();
    }

    void nextStep()
    {
        _target = transform.position + new DribbleDirFinder().find(transform, _door.transform.position, GameSession.instance.enemeys, STEP, 80)[0] * STEP;
        _line.setPos(transform.position, _target);
        DSlider slider = DSlider.create(transform, _index, ok =>
        {
            if (ok) _moving = true;
            else GameSession.instance.end(false, "dribble lost");
        });
        slider.goodRatio = dSliderGoodRatio;
        slider.slowRatio = dSliderSlowRatio;
    }

    void Update()
    {
        if (!_moving || GameSession.instance.isEnd) return;
        bool arrived = GetComponent<PlayerMove>().moveUpdate(_target, SPD);
        _ball.transform.position = transform.position + transform.forward * 0.5f;
        if (!arrived) return;
        _moving = false;
        Debug.Log("dribbled to " + transform.position);
        if (++_index < STEPS)
        {
            nextStep();
        }
        else
        {
            Vector3 post = _door.transform.position + new Vector3((transform.position.x < 0 ? 1 : -1) * Door.doorW * 0.45f, 0, 0);
            GameSession.instance.kick(post - _ball.transform.position, 1);
        }
    }
}
