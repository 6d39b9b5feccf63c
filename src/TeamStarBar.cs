/*
 * Draws a 0-10 rating on the first five child images. Every 2 points fills a star, an odd
 * remainder adds one half star, and the remaining images get the empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamStarBar : MonoBehaviour
{
    public Sprite fullStar;
    public Sprite halfStar;
    public Sprite emptyStar;

    public int star
    {
        set
        {
            value = Mathf.Clamp(value, 0, 10);
            int halfStarNum = 0;
            int fullStarNum = value/2;
            // For example, 7 gives 3 full, 1 half and 1 empty. Out-of-range values were clamped
            // first, so 12 shows five full stars.
            if (value - fullStarNum*2 > 0 )
            {
                halfStarNum = 1;
            }
            for (int i = 0; i < 5; i++)
            {
                if (i < fullStarNum)
                {
                    transform.GetChild(i).GetComponent<Image>().sprite = fullStar;
                }
                else if (i < (fullStarNum + halfStarNum))
                {
                    transform.GetChild(i).GetComponent<Image>().sprite = halfStar;
                }
                else
                {
                    transform.GetChild(i).GetComponent<Image>().sprite = emptyStar;
                }
            }
        }
    }
}
