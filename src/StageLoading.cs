using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading overlay; instance is non-null only while one exists, which SkipMatchComp uses to refuse
/// a new simulation.
/// </summary>
public class StageLoading : MonoBehaviour
{
    public Text txt;

    public static StageLoading instance;

    private string msg;

    void Awake()
    {
        instance = this;
    }

    public static StageLoading create(string msg = "")
    {
        GameObject item = Resources.Load<GameObject>("ui/StageLoading");
        GameObject go = GameObject.Instantiate(item);
        StageLoading comp = go.GetComponent<StageLoading>();
        comp.msg = msg;
        return comp;
    }

    void Start()
    {
        // An empty message keeps the text set in the prefab.
        if (!string.IsNullOrEmpty(this.msg))
        {
            txt.text = msg;
        }
    }

    public void updateMsg(string msg)
    {
        txt.text = msg;
    }

    void OnDestroy()
    {
        // Clearing here lets other code treat a non-null instance as a live overlay.
        instance = null;
    }
}
