/*
 * Picks ground-plane dribble directions. find stores the mover, the goal and the obstacles, then
 * getBestDirs samples 26 directions between two yaw limits set by maxHalfDegree. It keeps the ones
 * checkDirEnable accepts and sorts them by closeness to a blend of the goal direction and the
 * mover's facing. Every candidate is flipped to have z of zero or more, and the result always
 * holds at least one direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class DribbleDirFinder
{
    private const int _totalRays = 25;
    private const float _minDisAfterMove = 1.5f;

    private Vector3 _doorPos;
    private Transform _myTrans;
    private float _rayDis = 10;
    private float _maxHalfDegree = 160;

    private List<GameObject> _targets;

    public List<Vector3> allDirs = new List<Vector3>();

    public List<Vector3> find(Transform myTrans, Vector3 doorPos, List<GameObject> targets, float rayDis, float maxHalfDegree)
    {
        _doorPos = doorPos;
        _myTrans = myTrans;
        _targets = targets;
        _rayDis = rayDis;
        _maxHalfDegree = maxHalfDegree;
        toDoorDir = doorPos - myTrans.position;
        toDoorDir.y = 0;
        toDoorDir = toDoorDir.normalized;
        return getBestDirs();
    }

    private List<Vector3> getBestDirs()
    {
        Quaternion origin = _myTrans.rotation;
        Quaternion rightRoation = origin * Quaternion.Euler(0, _maxHalfDegree, 0);
        Quaternion leftRoation = origin * Quaternion.Euler(0, -_maxHalfDegree, 0);
        List<Vector3> res = new List<Vector3>();
        allDirs = new List<Vector3>();

        // The loop is inclusive, so it yields 26 samples spread evenly from the right limit (ii 0)
        // to the left one (ii 25).
        for (int ii = 0; ii <= _totalRays; ii++)
        {
            Quaternion rotation = Quaternion.Lerp(rightRoation, leftRoation, ii * 1.0f / _totalRays);
            Vector3 dir = rotation * Vector3.forward;
            // A backward direction is mirrored through the origin, so different samples can end up
            // equal.
            if (dir.z < 0)
            {
                dir *= -1;
            }
            dir = dir.normalized;
            allDirs.Add(dir);
        }

        res = allDirs.FindAll(p => checkDirEnable(p));
        sortBestDir(res);
        Debug.Log(res.Count);
        // Fallback when nothing passes: the mover's forward, flipped to +z, if its probe point is
        // inside the camera check, and otherwise world forward.
        if (res.Count == 0)
        {
            Vector3 forward = _myTrans.forward;
            if (forward.z < 0)
            {
                forward *= -1;
            }
            Vector3 checkPos = _myTrans.position + forward.normalized * (_rayDis + 0.5f);
            if (!CheckIsGameOver.instance.isBallOutOfCamera(checkPos))
            {
                res.Add(forward);
            }
            else
            {
                res.Add(Vector3.forward);
            }
        }
        return res;
    }

    private Vector3 toDoorDir;

    /// <summary>
    /// Rejects a direction if its probe point, rayDis + 0.5 away, is outside the camera check. For
    /// any target it also rejects it if the target is ahead by less than 8 in z, within 3 in x and
    /// within 60°. It rejects it too if the target is within 5 units and within 30°, or within 1.5
    /// of the probe point.
    /// </summary>
    bool checkDirEnable(Vector3 dir)
    {
        Vector3 checkPos = _myTrans.position + dir.normalized * (_rayDis + 0.5f);
        if (CheckIsGameOver.instance.isBallOutOfCamera(checkPos))
        {
            return false;
        }
        for (int i = 0; i < _targets.Count; i++)
        {
            GameObject g = _targets[i];
            Vector3 toTarget = g.transform.position - _myTrans.position;
            toTarget.y = 0;

            if (g.transform.position.z - _myTrans.position.z > 0)
            {
                if (g.transform.position.z - _myTrans.position.z < 8)
                {
                    if (Mathf.Abs(g.transform.position.x - _myTrans.position.x) < 3 && Vector3.Angle(toTarget, dir) < 60)
                    {
                        return false;
                    }

                }
            }

            // The predicted position is the target's current position.
            Vector3 predictPos = getTargetPredictPos(g);
            Vector3 dist = predictPos - _myTrans.position;
            dist.y = 0;
            if (Vector3.Angle(dist, dir) < 30 && Vector3.Distance(_myTrans.position, g.transform.position) <= 5)
            {
                return false;
            }
            if (Vector3.Distance(checkPos, predictPos) < _minDisAfterMove)
            {
                return false;
            }
        }
        return true;
    }

    Vector3 getTargetPredictPos(GameObject target)
    {
        return target.transform.position;
    }


    /// <summary>
    /// The reference leans 70% toward the goal and 30% toward the facing, with facing negated when
    /// it points to -z. Directions are then ordered by ascending angle to it.
    /// </summary>
    void sortBestDir(List<Vector3> dirs)
    {
        Vector3 referDir = Vector3.Lerp(toDoorDir, _myTrans.forward, 0.3f);
        if (_myTrans.forward.z < 0)
        {
            referDir = Vector3.Lerp(toDoorDir, -_myTrans.forward, 0.3f);
        }
        referDir.y = 0;

        dirs.Sort((p1, p2) =>
        {
            float angle1 = Vector3.Angle(p1, referDir);
            float angle2 = Vector3.Angle(p2, referDir);
            if (angle1 < angle2)
            {
                return -1;
            }
            if (angle1 > angle2)
            {
                return 1;
            }
            return 0;
        });
    }
}
