// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.EventSystems): UnityAction; the
// event system is named only.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
