/*
 * Turns a mouse drag into a shot direction and power relative to this object. It creates a range
 * marker from Resources and, while dragging, draws an aim line on its own LineRenderer and an
 * arrow. On release with nonzero power it writes the values to GameSession, shows the touch-ball
 * panel and waits for the shot before resetting. Any left press starts a drag, with no UI, edge or
 * replay check.
 */
using UnityEngine;

public class DragBallDirtection1 : MonoBehaviour
{
    public GameObject ballRangePrefab;
    GameObject ballRange;
    float startDragDis = 2.0f;
    float maxDragDis = 7.0f;

    public GameObject arrow;
    public GameObject touchBallPanel;

    Vector3 shootDir = new Vector3();
    float powerPercent;
    bool _isDragingBall;
    Vector3 _downPos;
    bool _isDone;

    void Start()
    {
        startDragDis = 3.0f;
        // This local hides the public field, so the marker always comes from the
        // dragRange/BallDragRange resource.
        GameObject ballRangePrefab = Resources.Load<GameObject>("dragRange/BallDragRange");
        ballRange = GameObject.Instantiate(ballRangePrefab);
    }

    private Vector3 getDownPos()
    {
        Ray r = getCam().ScreenPointToRay(Input.mousePosition);
        Vector3 pos = new Vector3();
        RaycastHit outHit;
        Physics.Raycast(r, out outHit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
        pos = outHit.point;
        pos.y = transform.position.y;
        return pos;

    }

    public Camera getCam()
    {
        return InitScene.instance.enableCam.GetComponent<Camera>();
    }

    void Update()
    {
        if (!GameSession.instance.shooted && !_isDone)
        {
            ballRange.SetActive(true);
            Vector3 pos = transform.position;
            pos.y = 0.1f;
            ballRange.transform.position = pos;
            // The scale is twice startDragDis, which is 6 after Start.
            ballRange.transform.localScale = startDragDis * Vector3.one * 2;
        }
        else
        {
            ballRange.SetActive(false);
        }
        //reset
        if (_isDone && GameSession.instance.shooted)
        {
            arrow.SetActive(false);
            ballRange.SetActive(false);
            GetComponent<LineRenderer>().enabled = false;
            _isDone = false;
            _isDragingBall = false;
        }

        if (_isDone || GameSession.instance.shooted)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos1 = transform.position;
            pos1.y = 0;
            if (Vector3.Distance(pos1, getDownPos()) <= startDragDis)
            {
            }
            // Every press starts a drag at the cursor's ground point, however far that is from the
            // object.
            _downPos = getDownPos();
            _isDragingBall = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
                if (powerPercent != 0 && _isDragingBall )
                {
                    GameSession.instance.shootDir = shootDir;
                    GameSession.instance.powerPercent = powerPercent;
                    if (touchBallPanel != null)
                    {
                        touchBallPanel.SetActive(true);
                    }
                    _isDone = true;
                }

            _isDragingBall = false;
        }

        if (_isDragingBall)
        {
            // Power is recomputed each frame; a zero-length drag leaves it at 0, so release
            // commits nothing.
            powerPercent = 0;
            Ray r = getCam().ScreenPointToRay(Input.mousePosition);
            Vector3 endPos = new Vector3();
            RaycastHit outHit1;
            Physics.Raycast(r, out outHit1, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
            endPos = outHit1.point;
            endPos.y = transform.position.y;


            Vector3 nowPos = _downPos;
            // Clamped to 7 and pointed opposite the drag: a 3.5 drag gives power 0.5, and a 10
            // drag gives 1.
            float Dis = Vector3.Distance(nowPos, endPos);
            Dis = Mathf.Min(maxDragDis, Dis);
            Vector3 dir = (endPos - nowPos).normalized;
            dir *= -1;
            endPos = nowPos + dir * Dis;

            // The line is lifted 0.1 and shifted by downOffset so it sits at the object; it starts
            // 0.5 from the centre.
            Vector3 offset = Vector3.up * 0.1f;

            Vector3 lineStart = nowPos + (endPos - nowPos).normalized * 0.5f;
            Vector3 downOffset = nowPos - transform.position;
            GetComponent<LineRenderer>().enabled = true;
            GetComponent<LineRenderer>().SetPosition(0, lineStart + offset - downOffset);
            GetComponent<LineRenderer>().SetPosition(1, endPos + offset - downOffset);
            GetComponent<LineRenderer>().sortingOrder = 100;

            arrow.SetActive(true);
            arrow.GetComponent<LineRenderer>().SetPosition(0, endPos + offset - downOffset);
            arrow.GetComponent<LineRenderer>().SetPosition(1, endPos + offset - downOffset + dir);

            shootDir = dir;
            shootDir.y = 0;
            powerPercent = Dis / (maxDragDis);

            // Publishes the live aim to GameSession while dragging.
            if (powerPercent != 0)
            {
                GameSession.instance.shootDir = shootDir;
                GameSession.instance.powerPercent = powerPercent;
            }
        }


    }
}
