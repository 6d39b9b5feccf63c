/*
 * Plays a scripted drag demonstration on tutorial levels 1 to 3. Every 5 seconds a finger moves
 * from a fixed viewport point along a level-specific direction. It drives DragBallDirtection
 * through onStartDrag with realDrag false and refreshView each frame, so the real aim line follows
 * it. Replays and levels with tuto 0 or at least 4 remove it at once, and any press held after 0.3
 * seconds destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragBallTuto : MonoBehaviour
{

    GameObject _finger;
    DragBallDirtection _dragDirection;

    GameObject ball;

    /// <summary>
    /// Time of Start; presses in the first 0.3 s after it don't dismiss the demonstration.
    /// </summary>
    float _startTime;
    // Use this for initialization
    void Start()
    {
        int tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;

        if (tuto >= 4)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        if (tuto == 0 || GameSession.isReplay)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        _finger = transform.Find("TutoFinger").gameObject;
        ball = GameObject.FindGameObjectWithTag("ball");
        // The first run starts 0.2 s in and then every 5 s; each run lasts about 3.2 s, so runs
        // don't overlap.
        InvokeRepeating("tick", 0.2f, 5f);
        _finger.GetComponent<TutoFinger>().playAni(0);
        _dragDirection = GameObject.Find("DragBallDirection").GetComponent<DragBallDirtection>();
        _startTime = Time.time;
    }

    void Update()
    {
        if (Input.GetMouseButton(0) && Time.time - _startTime > 0.3f)
        {
            GameObject.Destroy(gameObject);
        }
    }

    void tick()
    {

        StartCoroutine(startTuto());
    }

    IEnumerator startTuto()
    {
        // Clears the previous run's line and arrow before starting again.
        _dragDirection.reset();
        Vector3 startPos = getDownPos(startDragPos);
        _finger.transform.position = startPos;
        _finger.GetComponent<TutoFinger>().playAni(1);
        yield return new WaitForSeconds(0.5f);
        _finger.GetComponent<TutoFinger>().playAni(2);
        yield return new WaitForSeconds(0.2f);
        // dragDir isn't normalized, so for tuto 2 the finger travels about 7.08 units (7 × 1.011).
        Vector3 endPos = startPos + dragDir * dragDis ;
        _dragDirection.onStartDrag(startPos, false);
        // This local _startTime hides the field, so each loop times its own 2 s animation from the
        // start of the drag.
        float _startTime = Time.time;
        while (Time.time - _startTime < 2.0f)
        {
            // p runs from 0 to just under 1 over 2 s, so the last frame may stop short of endPos.
            float p = (Time.time - _startTime) / 2f;
            _finger.transform.position = Vector3.Lerp(startPos, endPos, p);
            Vector3 newPos = _finger.transform.position;

            _dragDirection.refreshView(newPos);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        _finger.GetComponent<TutoFinger>().playAni(0);
    }



    /// <summary>
    /// Returns viewport point (0.5, 0.35) for every tuto value.
    /// </summary>
    Vector3 startDragPos
    {
        get
        {
            int tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 3)
                return new Vector3(0.5f, 0.35f, 0);
            return new Vector3(0.5f, 0.35f, 0);
        }
    }

    Vector3 dragDir
    {
        get
        {
            int tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 1) return Vector3.back;
            if (tuto == 2) return Vector3.back + Vector3.left * 0.15f;

            return Vector3.back;
        }
    }

    float dragDis
    {
        get
        {
            int tuto = LevelManager.instance.getDataByLevel(GameSession.level).tuto;
            if (tuto == 1) return 5f;
            if (tuto == 2) return 7f;
            if (tuto == 3) return 4.5f;
            return 6f;
        }
    }

    /// <summary>
    /// Casts from a viewport point onto the ground layer and moves the hit to ball height, like the
    /// drag's own points.
    /// </summary>
    private Vector3 getDownPos(Vector3 viewPort)
    {
        Ray r = InitScene.instance.enableCam.GetComponent<Camera>().ViewportPointToRay(viewPort);
        Vector3 pos = new Vector3();
        RaycastHit outHit;
        Physics.Raycast(r, out outHit, float.MaxValue, 1 << LayerMask.NameToLayer("ground"));
        pos = outHit.point;
        pos.y = ball.transform.position.y;
        return pos;

    }
}
