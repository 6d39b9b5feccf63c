using UnityEngine;

/// <summary>
/// Image tutorial; index picks the image (0 first match tutorial, 1 "drag to the edge cancels").
/// </summary>
public class TutoImageView : MonoBehaviour
{
    public static TutoImageView create(int index)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("ui/league/TutoImageView"));
        go.transform.Find("Panel/tuto" + index).gameObject.SetActive(true);
        return go.GetComponent<TutoImageView>();
    }

    public void close()
    {
        Destroy(gameObject);
    }
}
