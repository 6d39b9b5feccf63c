/*
 * During a live match, recomputes every 0.1 seconds the order of both teams by closeness to the
 * ball and which teammate each opponent should follow; other code reads these through
 * getFollowTarget and the two order getters. Start gathers the ball and team lists from
 * GameSession once, then starts the tick coroutine. Each tick sorts before assigning, because the
 * round-robin step of the assignment walks teammates in their ball-distance order. In replays the
 * component disables itself and the lists stay empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameStatus : MonoBehaviour {

    public static GameStatus instance;
    
    private GameObject ball;
    private Rigidbody ballRig;
    private Transform ballTrans;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Teammates followed by the ball, which is added last in Start.
    /// </summary>
    public List<Transform> teamMatesAndBall = new List<Transform>();
    public List<Transform> teamMates = new List<Transform>();
    public List<Transform> enemeys = new List<Transform>();

    void Start()
    {
        // Disabled before anything is gathered, so the order getters return -1 and getFollowTarget
        // returns null in replays.
        if (GameSession.isReplay)
        {
            this.enabled = false;
            return;
        }
        // The ball is looked up once by its "ball" tag and its transform and rigidbody cached for
        // the per-tick distance maths.
        if (ball == null)
        {
            ball = GameObject.FindGameObjectWithTag("ball");

            ballTrans = ball.transform;
            ballRig = ball.GetComponent<Rigidbody>();
        }

        GameSession.instance.teamMates.ForEach((GameObject p) => {

            teamMates.Add(p.transform);

            teamMatesAndBall.Add(p.transform);
        });

        teamMatesAndBall.Add(ball.transform);

        GameSession.instance.enemeys.ForEach((GameObject p) =>
        {
             enemeys.Add(p.transform);
        });


        StartCoroutine(tick()); 
    }


    IEnumerator tick()
    {
        while (true)
        {
            // The wait comes first, so the first sort and assignment happen 0.1 seconds after
            // Start.
            yield return new WaitForSeconds(0.1f);

            sortPlayersByToBallDis();
            assginFollowTargets();

        }
    }

    private void sortPlayersByToBallDis()
    {
        // Teammates are ordered by squared distance to the ball, nearest first; squared values
        // keep the same order without a square root. Equal distances may end up in either order
        // because List.Sort is not stable.
        teamMates.Sort((Transform p1, Transform p2) =>
        {
             float dis1 = (p1.position - ballTrans.position).sqrMagnitude;
             float dis2 = (p2.position - ballTrans.position).sqrMagnitude;

             if (dis1 < dis2)
             {
                  return -1;
             }
             if (dis1 > dis2)
             {
                  return 1;
             }
             return 0;
        });

        // Opponents are ordered by how close they are to the ball's projected path rather than to
        // the ball itself.
        enemeys.Sort((Transform p1, Transform p2) =>
        {
             float dis1 = getForecastDis(p1);
             float dis2 = getForecastDis(p2);

             if (dis1 < dis2)
             {
                  return -1;
             }
             if (dis1 > dis2)
             {
                  return 1;
             }
             return 0;
        });
    }

     /// <summary>
     /// Projects the ball flat along its ground velocity for as long as a target at the current
     /// distance would take in distance units, then measures that target's gap to the projected
     /// spot. Example: ball at origin moving 5 along x, target at (10,0,0): time 2, projected point
     /// (10,0,0), result 0. A ball at rest stays where it is, so the result is the target's gap to
     /// the ball.
     /// </summary>
     private float getForecastDis(Transform target)
     {

          Vector3 ballSpeed = ballRig.velocity;
          ballSpeed.y = 0;

          float dist = (target.position - ballTrans.position).magnitude;
          float time = ballSpeed.magnitude > 0 ? dist / ballSpeed.magnitude : 0;

          Vector3 pos = ballTrans.position + ballSpeed * time;

          // Returned squared, which keeps the ordering the sort needs.
          return (pos - target.position).sqrMagnitude;
     }

    /// <summary>
    /// Builds _assignDic, mapping each opponent to the object it should follow; it is rebuilt from
    /// scratch each tick.
    /// </summary>
    public void assginFollowTargets()
    {
        int teamMateCount = teamMates.Count;
        int enemeyCount = enemeys.Count;
        _assignDic.Clear();

        // With a single opponent, that opponent follows the ball rather than a teammate.
        if (enemeyCount == 1)
        {
            _assignDic[enemeys[0].gameObject] = ball;
            return;
        }

        // Every teammate–opponent pair with its squared distance, sorted nearest first so the
        // greedy pass takes the closest pairs. Example: teammates A, B and opponents X, Y, Z with
        // A-X 1, A-Y 2, B-Y 4, B-Z 5 gives A-X, skips A-Y since A is taken, then B-Y, and stops at
        // two pairs.
        List<AssignData> adList = new List<AssignData>();
        for (int i = 0; i < teamMateCount; i++)
        {
            Transform p1 = teamMates[i];
            for (int e = 0; e < enemeyCount; e++)
            {
                Transform p2 = enemeys[e];
                AssignData ad = new AssignData();
                ad.friend = p1.gameObject;
                ad.enemey = p2.gameObject;
                ad.disSqrt = (p1.position - p2.position).sqrMagnitude;

                adList.Add(ad);
            }
        }


        adList.Sort((AssignData p1, AssignData p2) =>
        {
            if (p1.disSqrt < p2.disSqrt)
            {
                return -1;
            }
            if (p1.disSqrt > p2.disSqrt)
            {
                return 1;
            }
            return 0;
        });


        // The greedy pass makes at most one pair per teammate and per opponent, so it can fill at
        // most the smaller team's count.
        int findCount = Mathf.Min(teamMateCount,enemeyCount);
        for (int i = 0,ilen = adList.Count; i < ilen; i++)
        {
            AssignData ad = adList[i];
            if (_assignDic.ContainsKey(ad.enemey))
            {
                continue;
            }
            // ContainsValue scans the whole dictionary, which is fine at team sizes.
            if (_assignDic.ContainsValue(ad.friend))
            {
                continue;
            }
            _assignDic[ad.enemey] = ad.friend;

            if (_assignDic.Count >= findCount)
            {
                break;
            }
        }

        // Opponents left over (when they outnumber teammates) are handed out round-robin from the
        // teammate nearest the ball.
        int teamMateIndex = 0;

        for (int i = 0; i < enemeyCount; i++)
        {
            if (_assignDic.ContainsKey(enemeys[i].gameObject))
            {
                continue;
            }
            // A teammate already following two or more opponents is skipped, but the index still
            // advances, so that opponent stays unassigned and getFollowTarget returns null for it.
            if (getFollowdNum(teamMates[teamMateIndex].gameObject) <= 1)
            {
                _assignDic[enemeys[i].gameObject] = teamMates[teamMateIndex].gameObject;
            }
            teamMateIndex++;
            if (teamMateIndex >= teamMateCount)
            {
                teamMateIndex = 0;
            }

        }

    }

    /// <summary>
    /// Counts how many opponents currently follow the given object by scanning all assignments.
    /// </summary>
    public int getFollowdNum(GameObject friend)
    {
         int res = 0;
         foreach (GameObject i in _assignDic.Values)
         {
              if (i == friend)
              {
                   res++;
              }
         }
         return res;
    }

    private Dictionary<GameObject, GameObject> _assignDic = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Returns null for an opponent with no assignment this tick.
    /// </summary>
    public GameObject getFollowTarget(GameObject enemey)
    {
        if (_assignDic.ContainsKey(enemey))
        {
            return _assignDic[enemey];
        }
        return null;
    }

    /// <summary>
    /// Position in the last tick's sorted list, 0 for nearest; -1 if the object is not in the list.
    /// </summary>
    public int getNearBallEnemeyOrder(GameObject target)
    {
        return enemeys.IndexOf(target.transform);
    }

    public int getNearBallFriendOrder(GameObject target)
    {
        return teamMates.IndexOf(target.transform);
    }
}
