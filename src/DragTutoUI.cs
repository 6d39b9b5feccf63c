/*
 * Hides its image for 0.1 s, then shows the tutorial text matching the level's tuto value of 1, 3
 * or 4, and destroys itself for any other value. Any press while time runs at normal speed removes
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DragTutoUI : MonoBehaviour
{

    // Use this for initialization
    IEnumerator Start()
    {
        GetComponent<Image>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        GetComponent<Image>().enabled = true;

        if (LevelManager.instance.getDataByLevel(GameSession.level).tuto == 1)
        {
            transform.Find("Text1").gameObject.SetActive(true);
        }
        else if (LevelManager.instance.getDataByLevel(GameSession.level).tuto == 3)
        {
            transform.Find("Text3").gameObject.SetActive(true);
        }
        else if (LevelManager.instance.getDataByLevel(GameSession.level).tuto == 4)
        {
            transform.Find("Text4").gameObject.SetActive(true);
        }
        else
            GameObject.Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // timeScale must be exactly 1, so presses while paused or slowed leave it in place.
        if (Input.GetMouseButton(0) && Time.timeScale == 1f)
        {
            GameObject.Destroy(gameObject);
        }
    }
}
