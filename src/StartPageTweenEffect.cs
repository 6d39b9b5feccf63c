using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Covers the screen with a tile grid that slides in and later slides away before the start page is
/// removed.
/// </summary>
public class StartPageTweenEffect : MonoBehaviour
{
    public GameObject[] btnArr = new GameObject[0];
    public Transform[] btnStartPosArr = new Transform[0];
    public Transform[] btnEndPosArr = new Transform[0];

    public GameObject tilePrefab;
    public RectTransform tileBgRect;

    GameObject[,] tileArr = new GameObject[0, 0];

    bool _appeared = false;

    float _tileW = 50f;
    float _tileH = 50f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(appear());
    }

    IEnumerator appear()
    {
        //create tile

        int numX = Mathf.CeilToInt(Screen.width / _tileW);
        // Two extra rows keep the screen covered while tiles are moving.
        int numY = Mathf.CeilToInt(Screen.height / _tileH) + 2;

        if (!_appeared)
        {
            tileArr = new GameObject[numX, numY];

            for (int i = 0; i < numX; ++i)
            {
                for (int j = 0; j < numY; ++j)
                {
                    GameObject tile = GameObject.Instantiate(tilePrefab);
                    tile.transform.SetParent(tileBgRect, false);

                    tile.transform.localPosition = new Vector3(i * _tileW + _tileW / 2f, -j * _tileH - _tileH / 2);

                    float goalX = i * _tileW + _tileW / 2f;

                    // Even j fills rows from the top and odd j fills them from the bottom, e.g.
                    // numY 6 gives j 0,1,2,3 rows 0,5,1,4.
                    int goalY = (j % 2 == 0) ? j / 2 : numY - (j - 1) / 2 - 1;
                    float goalZ = goalY * _tileH + _tileH / 2;

                    // Stored by final row so disappear can walk rows in screen order.
                    tileArr[i, goalY] = tile;

                    tile.transform.DOLocalMove(new Vector3(goalX, -goalZ), 0.5f, false)
                        .SetDelay(i * 0.15f + 0.015f * goalZ)
                        .OnComplete(() =>
                        {
                        });
                }
            }
        }

        transform.Find("Panel/ts2").gameObject.SetActive(true);

        if (!_appeared)
        {
            yield return new WaitForSeconds(0.7f);
        }


        // hide does nothing until this is set, so the tiles are never removed while still being
        // created.
        _appeared = true;
    }

    Vector3 UIPosToWorldPos(Vector3 pos, Transform trans)
    {
        return trans.TransformPoint(pos);
    }

    public void hide()
    {
        if (!_appeared) { return; }
        StartCoroutine(disappear());
    }

    IEnumerator disappear()
    {
        // Grid size is recomputed from the screen and must match the one used in appear.
        int numX = Mathf.CeilToInt(Screen.width / _tileW);
        int numY = Mathf.CeilToInt(Screen.height / _tileH) + 2;

        for (int i = 0; i < numY; ++i)
        {
            for (int j = 0; j < numX; ++j)
            {
                GameObject tile = tileArr[j, i];
                tile.transform.DOLocalMove(new Vector3(j * _tileW + _tileW / 2, gameObject.transform.position.y * -2000), 2f, false).SetDelay(j * 0.05f + 0.005f * i);
                // Each tile is destroyed half a second before its two second move ends.
                DelayCall.call(p => { Destroy(tile); }, 1.5f + j * 0.05f + 0.005f * i);
            }
        }

        transform.Find("Panel/ts2").gameObject.SetActive(false);

        yield return null;
    }


}
