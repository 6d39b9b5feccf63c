// Stand-in for the Unity engine (UnityEngine rendering, animation, audio, canvases): cameras with a
// plain perspective/orthographic projection on the fixed Screen; renderers, materials, textures,
// sprites, animators, audio clips and canvases hold their values and draw or play nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
        public bool orthographic;
        float aspect => (float)Screen.width / Screen.height;
        float tan => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // the enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.Find(typeof(Camera), false) is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographic ? orthographicSize : l.z * tan;
            return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane), transform.forward);
            var d = transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
        public Ray ViewportPointToRay(Vector3 v) => ScreenPointToRay(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        /// <summary>
        /// The body is empty here. Unity copies the given screen rectangle into the texture and
        /// Apply uploads it, but in this stub the texture never holds pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
        Material() { }
        public Material(Material source) { color = source.color; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; name = source.name; }
        /// <summary>
        /// The property name is ignored and the main texture offset always changes, whereas Unity
        /// sets the offset of the named property.
        /// </summary>
        public void SetTextureOffset(string prop, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material shared, own;
        public Material sharedMaterial { get => shared ??= (Material)Engine.Blank(typeof(Material), "Default-Material"); set { shared = value; own = null; } }
        // the first ask makes this renderer's own copy, as Unity does
        public Material material { get => own ??= shared = new Material(sharedMaterial); set { shared = own = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// This is fixed at two points, while Unity's LineRenderer has an adjustable positionCount;
        /// any index past 1 throws here.
        /// </summary>
        readonly Vector3[] points = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) => points[index];
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class Canvas : Behaviour { public Camera worldCamera; }
    public class CanvasGroup : Behaviour { public float alpha = 1; }
}
