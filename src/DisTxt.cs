/*
 * Shows the rounded ball-to-goal distance in metres on a child text, then hides the object once
 * power and direction are chosen. In replays and pass-or-dribble levels it hides at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DisTxt : MonoBehaviour
{

    public GameObject ball;
    public GameObject door;

    // Use this for initialization
    void Start()
    {
        if (GameSession.isReplay || LevelManager.instance.getDataByLevel(GameSession.level).isPassOrDribble)
        {
            gameObject.SetActive(false);
            return;
        }
        transform.GetComponentInChildren<Text>().text = string.Empty;
        StartCoroutine(showDis());
    }

    IEnumerator showDis()
    {
        // Waiting for the end of the frame lets positions settle first. Only rounded distances
        // above 16.5 are shown, so 16 leaves the text empty and 17 shows "17m".
        yield return new WaitForEndOfFrame();
        float dis = Mathf.RoundToInt(door.transform.position.z - ball.transform.position.z);
        if (dis > 16.5f)
            transform.GetComponentInChildren<Text>().text = dis + "m";
    }

    void Update()
    {
        if (GameSession.instance.powerAndDirSelected)
        {
            this.gameObject.SetActive(false);
        }
    }
}
