/*
 * Shows the first image tutorial once, at level 21 of competitions mode, outside replays. A
 * PlayerPrefs key is set before the tutorial is created, so it will not appear again on later
 * visits.
 */
using UnityEngine;

public class ImageTutoActivator : MonoBehaviour
{

     private string tuto0 = "imageTuto0";

     void Start()
     {
          if (GameSession.isReplay)
          {
               this.gameObject.SetActive(false);
               return;
          }
          if (GameSession.mode == LeagueConst.GAME_MODEL_COMPETITIONS)
          {
               if (GameSession.level == 21)
               {
                    if (PlayerPrefs.HasKey(tuto0) == false)
                    {
                         PlayerPrefs.SetInt(tuto0, 1);

                         TutoImageView.create(0);
                    }
               }
          }


     }
}
