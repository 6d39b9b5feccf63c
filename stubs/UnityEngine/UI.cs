// Stand-in for the Unity engine (UnityEngine.UI): widgets hold their values and draw nothing.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }

    public class Selectable : Behaviour { public bool interactable = true; }
    /// <summary>
    /// There is no onClick event here, unlike Unity's Button, so clicks cannot be wired or invoked.
    /// </summary>
    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float v;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable { public string text = ""; }

    public class ScrollRect : Behaviour
    {
        public bool horizontal = true, vertical = true;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }

    public class GraphicRaycaster : Behaviour { }
}
