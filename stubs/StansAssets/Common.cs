// Stands in for Stan's Assets' common code (SA.Common.Pattern.Singleton, SA.Common.Models.Result)
// that its Android Native / Google Play classes build on.
using UnityEngine;

namespace SA.Common.Pattern
{
    /// One live component of type T on its own kept object, made on first use (again after the old
    /// one was destroyed).
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        public static bool HasInstance { get { return _instance != null; } }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public bool IsSucceeded = true;
        public string Message = string.Empty;
    }
}
