/*
 * Help popup loaded from a Resources prefab; close destroys it and plays the button click sound.
 */
using UnityEngine;

public class SkillFaqView : MonoBehaviour
{
    public static SkillFaqView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/SkillFaqView");
        GameObject go = Object.Instantiate(prefab);
        return go.GetComponent<SkillFaqView>();
    }

    public void close()
    {
        Object.Destroy(base.gameObject);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
    }
}
