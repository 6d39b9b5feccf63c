/*
 * Turns a mouse drag on the ground into a shot direction and power. A press records the ground
 * point under the cursor. Each frame refreshView aims opposite the drag, clamps its length and
 * draws a line and an arrow. Release commits the values to GameSession unless the pointer ended
 * near a screen edge or barely moved. Power is drag length over maxDragDis. In non-event league
 * matches with the shoe buff, dragging past 1.5 times the maximum turns on super power, shown with
 * a flashing line and an effect. onStartDrag and refreshView are public so other code can drive a
 * scripted drag, and reset clears the view.
 */
using UnityEngine;

public class DragBallDirtection : MonoBehaviour
{
    public GameObject ballRangePrefab;
    GameObject ballRange;
    float startDragDis = 2.0f;
    /// <summary>
    /// Drag length in ground units that gives power 1; normal drags are clamped to it.
    /// </summary>
    public float maxDragDis = 7.0f;

    public GameObject superPowerEffect;
    public GameObject arrow;
    GameObject touchBallPanel;
    public GameObject ball;

    Vector3 shootDir = new Vector3();
    float powerPercent;
    /// <summary>
    /// True from a press that started a drag until the button is released.
    /// </summary>
    bool _isDragingBall;
    /// <summary>
    /// Frame of Start; Update ignores everything for 12 frames after it.
    /// </summary>
    int _startFrame;
    /// <summary>
    /// Ground point where the drag started, at ball height; refreshView measures the drag from
    /// here.
    /// </summary>
    Vector3 _downPos;
    /// <summary>
    /// False for a drag started by code; Update then leaves refreshView to that code instead of the
    /// cursor.
    /// </summary>
    bool _realDrag;
    bool _superPowerEnable;
    /// <summary>
    /// Set on each refreshView; becomes GameSession.superPower when the shot is committed.
    /// </summary>
    bool _dragTooLong;
    /// <summary>
    /// True from commit until GameSession reports the shot, when reset clears it; blocks new drags
    /// meanwhile.
    /// </summary>
    bool _isDone;

    /// <summary>
    /// Edge hints, switched on by isMouseOffScreen for each edge the pointer is near.
    /// </summary>
    public GameObject leftHint;
    public GameObject rightHint;
    public GameObject topHint;
    public GameObject downHint;

    LineRenderer _lineRender;

    void Start()
    {
        // Requires a child named lineRender with a LineRenderer; without it Start throws before
        // the rest runs.
        _lineRender = transform.Find("lineRender").GetComponent<LineRenderer>();

        startDragDis = 3.0f;
        _startFrame = Time.frameCount;
        superPowerEffect.SetActive(false);
        // Disabling the component stops Update, so replays and dribble levels take no drag input.
        if (GameSession.isReplay)
            this.enabled = false;
        if (LevelManager.instance.getDataByLevel(GameSession.level).isDribble)
        {
            this.enabled = false;
        }
        // Super power needs the shoe buff, league mode, an existing MatchSimulator and a non-event
        // match.
        _superPowerEnable = ShoesBuff.superPower && GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null && MatchSimulator.instance.evo.isEvent ==false;
    }

    /// <summary>
    /// Casts a ray from the cursor onto the ground layer and moves the hit point to ball height, so
    /// drag vectors stay horizontal.
    /// </summary>
    private Vector3 getDownPos()
    {
        Ray r = getCam().ScreenPointToRay(Input.mousePosition);
        Vector3 pos = new Vector3();
        RaycastHit outHit;
        Physics.Raycast(r, out outHit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
        pos = outHit.point;
        pos.y = ball.transform.position.y;

        return pos;

    }

    /// <summary>
    /// Rays use the camera of the object InitScene currently marks as enabled, so picking follows
    /// whichever view is active.
    /// </summary>
    public Camera getCam()
    {
        return InitScene.instance.enableCam.GetComponent<Camera>();
    }

    /// <summary>
    /// Hides the line, arrow, range marker, effect and edge hints and clears drag state.
    /// DragBallTuto also calls it before each demonstration.
    /// </summary>
    public void reset()
    {
        arrow.SetActive(false);
        if (ballRange != null)
        {
            ballRange.SetActive(false);
        }

        _lineRender.enabled = false;
        _isDone = false;
        _isDragingBall = false;
        _dragTooLong = false;

        superPowerEffect.gameObject.SetActive(false);

        if (leftHint.activeSelf)
        {
            leftHint.SetActive(false);
        }
        if (rightHint.activeSelf)
        {
            rightHint.SetActive(false);
        }
        if (topHint.activeSelf)
        {
            topHint.SetActive(false);
        }
        if (downHint.activeSelf)
        {
            downHint.SetActive(false);
        }
    }
    /// <summary>
    /// Position in the red-to-white flash, from 0 to 1, stepped by shakeColor.
    /// </summary>
    float _colorProgress;

    /// <summary>
    /// updateLineColor blends from power1Color at zero power to power3Color at full power.
    /// </summary>
    public Color power1Color;
    public Color power2Color;
    public Color power3Color;

    void Update()
    {
        // For example, with Start at frame 100, input is read from frame 112.
        if (Time.frameCount - _startFrame < 12)
        {
            return;
        }

        if (!GameSession.instance.isFirstBallReady)
        {
            return;
        }

        // A paused game takes no input.
        if (Time.timeScale == 0)
        {
            return;
        }

        // The range marker, when present, follows the ball at ground level until a shot is
        // committed or taken.
        if (ballRange != null)
        {
            if (!GameSession.instance.shooted && !_isDone)
            {
                ballRange.SetActive(true);
                Vector3 pos = ball.transform.position;
                pos.y = 0.1f;
                ballRange.transform.position = pos;
            }
            else
            {
                ballRange.SetActive(false);
            }
        }
        //reset
        if (_isDone && GameSession.instance.shooted)
        {
            reset();
        }

        if (_isDone || GameSession.instance.shooted)
        {
            return;
        }

        // A drag starts only if the press isn't on UI and no player is being dragged.
        if (Input.GetMouseButtonDown(0) && UICamera.Instance.isHitUI == false && DragPlayerDestination.isDragingPlayer == false)
        {
            Vector3 pos1 = ball.transform.position;
            pos1.y = 0;
            onStartDrag(getDownPos());
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Only a drag that produced power can be committed or cancelled.
            if (powerPercent != 0 && _isDragingBall)
            {
                // Releasing near a screen edge, or within 0.3 units of the start point, cancels.
                // The first cancel shows a tutorial image and stores a PlayerPrefs key; later
                // cancels show a hint and play a sound.
                float f= Vector3.Distance(getDownPos(), _downPos);
                if (isMouseOffScreen || f <= 0.3f)
                {
                    reset();
                    string k = "dragEdgeCancelTuto";
                    if (PlayerPrefs.HasKey(k))
                    {
                        GameHint.create(LM.getText("cancelled"),Color.red);
                        SoundManager.playSound(SoundManager.instance.slide, 0, 1, 1);
                    }
                    else
                    {
                        TutoImageView.create(1);
                        PlayerPrefs.SetInt(k, 1);
                    }
                }
                else
                {
                    // Commit: store direction and power, spawn the touch-ball panel, flag the
                    // selection and super power, then hide the aiming view.
                    GameSession.instance.shootDir = shootDir;
                    GameSession.instance.powerPercent = powerPercent;

                    GameObject prefab = Resources.Load<GameObject>("prefabs/TouchBallPanel");
                    touchBallPanel = GameObject.Instantiate(prefab);

                    GameSession.instance.powerAndDirSelected = true;

                    GameSession.instance.superPower = _dragTooLong;



                    _isDone = true;
                    if (superPowerEffect.activeSelf)
                        superPowerEffect.SetActive(false);

                    arrow.SetActive(false);
                    if (ballRange != null)
                    {
                        ballRange.SetActive(false);
                    }
                    _lineRender.enabled = false;
                }
            }

            // Any release ends the drag, whether committed, cancelled or powerless.
            _isDragingBall = false;
        }

        if (_isDragingBall)
        {
            // Scripted drags aren't fed from the cursor; their driver calls refreshView itself.
            if (_realDrag)
            {
                refreshView(getDownPos());
            }

            if (isMouseOffScreen)
            {
            }
        }
    }

    /// <summary>
    /// Hides every hint, then shows one for each edge the pointer is within 50 pixels of, and
    /// returns whether any was shown. Horizontal and vertical edges are checked separately, so a
    /// corner shows two hints. Because the getter has these side effects, each read refreshes the
    /// hints.
    /// </summary>
    bool isMouseOffScreen
    {
        get
        {
            bool r = false;
            if (leftHint.activeSelf)
            {
                leftHint.SetActive(false);
            }
            if (rightHint.activeSelf)
            {
                rightHint.SetActive(false);
            }
            if (topHint.activeSelf)
            {
                topHint.SetActive(false);
            }
            if (downHint.activeSelf)
            {
                downHint.SetActive(false);
            }
            float offset = 50;
            if (Input.mousePosition.x <= offset)
            {
                if (!leftHint.activeSelf)
                {
                    leftHint.gameObject.SetActive(true);
                }
                r = true;
            }
            else if (Input.mousePosition.x > Screen.width - offset)
            {
                if (!rightHint.activeSelf)
                {
                    rightHint.gameObject.SetActive(true);
                }
                r = true;
            }
            if (Input.mousePosition.y < offset)
            {
                if (!downHint.activeSelf)
                {
                    downHint.gameObject.SetActive(true);
                }
                r = true;
            }
            else if (Input.mousePosition.y > Screen.height - offset)
            {
                if (!topHint.activeSelf)
                {
                    topHint.gameObject.SetActive(true);
                }
                r = true;
            }
            return r;
        }
    }

    /// <summary>
    /// Records the start point of a drag. With realDrag false, Update won't drive it from the
    /// mouse.
    /// </summary>
    public void onStartDrag(Vector3 downPos, bool realDrag = true)
    {
        _dragTooLong = false;
        _downPos = downPos;
        _isDragingBall = true;
        _realDrag = realDrag;
    }

    public bool isRealDrag
    {
        get
        {
            return _realDrag;
        }
    }

    public bool isDragingBall
    {
        get
        {
            return _isDragingBall;
        }
    }

    /// <summary>
    /// The aim points from the start away from endPos, and its length is clamped to maxDragDis, or
    /// to 1.25 times that with super power. Example with maxDragDis 7: a drag of 5 gives power 5/7,
    /// about 0.71. A drag of 11 reaches 10.5 and, if super power is enabled, clamps to 8.75 for
    /// power 1.25; without it, it clamps to 7 for power 1.
    /// </summary>
    public void refreshView(Vector3 endPos)
    {
        powerPercent = 0;

        Vector3 nowPos = _downPos;
        float Dis = Vector3.Distance(nowPos, endPos);
        _dragTooLong = Dis >= maxDragDis * 1.5f && _superPowerEnable;
        float MaxDis = maxDragDis;
        if (_dragTooLong)
        {
            MaxDis = maxDragDis * 1.25f;
        }
        Dis = Mathf.Min(MaxDis, Dis);
        Vector3 dir = (endPos - nowPos).normalized;
        dir *= -1;
        endPos = nowPos + dir * Dis;

        // Points are lifted 0.2 and shifted by downOffset, so the line is drawn at the ball even
        // when the press began elsewhere; the line starts 0.5 from the centre.
        Vector3 offset = Vector3.up * 0.2f;

        Vector3 lineStart = nowPos + (endPos - nowPos).normalized * 0.5f;
        Vector3 downOffset = nowPos - ball.transform.position;
        _lineRender.enabled = true;
        _lineRender.SetPosition(0, lineStart + offset - downOffset);
        _lineRender.SetPosition(1, endPos + offset - downOffset);
        _lineRender.sortingOrder = 100;

        arrow.SetActive(true);
        arrow.GetComponent<LineRenderer>().SetPosition(0, endPos + offset - downOffset);
        arrow.GetComponent<LineRenderer>().SetPosition(1, endPos + offset - downOffset + dir);

        shootDir = dir;
        shootDir.y = 0;
        powerPercent = Dis / (maxDragDis);

        updateLineColor();
        // GameSession sees the aim while dragging, not only on release.
        if (powerPercent != 0)
        {
            GameSession.instance.shootDir = shootDir;
            GameSession.instance.powerPercent = powerPercent;
        }
    }

    /// <summary>
    /// At normal power, tints the shared material by power and hides the effect. At super power,
    /// flashes the line, plays the sound once when the effect turns on and keeps the effect under
    /// the teammate holding the ball. Setting sharedMaterial changes every renderer that uses that
    /// material.
    /// </summary>
    void updateLineColor()
    {
        // This drag's power, set just before the call.
        float p = powerPercent;
        if (_dragTooLong == false)
        {
            _lineRender.sharedMaterial.color = Color.Lerp(power1Color, power3Color, p);

            if (superPowerEffect.activeSelf)
                superPowerEffect.SetActive(false);
        }
        else
        {
            shakeColor();
            if (superPowerEffect.activeSelf == false)
            {
                SoundManager.playSound(SoundManager.instance.superPowerEffect, 0, 1, 1);
                superPowerEffect.SetActive(true);
            }
            if (GameSession.instance.HoldingBallTeamMate != null)
                superPowerEffect.transform.position = GameSession.instance.HoldingBallTeamMate.transform.position + Vector3.up * 0.1f;

        }
    }

    /// <summary>
    /// 1 while shakeColor moves toward white, 0 while it moves back toward red.
    /// </summary>
    int _colorFlag = 1;

    /// <summary>
    /// Steps 0.03 per call, so one sweep takes about 34 frames and a full flash cycle about 67.
    /// </summary>
    void shakeColor()
    {
        if (_colorFlag == 1)
        {
            _lineRender.sharedMaterial.color = Color.Lerp(Color.red, Color.white, _colorProgress);
            _colorProgress += 0.03f;
            if (_colorProgress >= 1)
            {
                _colorFlag = 0;
                _colorProgress = 1f;
            }
        }
        else
        {
            _lineRender.sharedMaterial.color = Color.Lerp(Color.red, Color.white, _colorProgress);
            _colorProgress -= 0.03f;
            if (_colorProgress <= 0)
            {
                _colorFlag = 1;
                _colorProgress = 0f;
            }
        }


    }
}
