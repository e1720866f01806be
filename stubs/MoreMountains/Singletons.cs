// Stand-in for the Corgi Engine's MoreMountains.Tools singletons, not the real plug-in:
// Singleton<T> and PersistentSingleton<T> as the game's managers use them.
using UnityEngine;

namespace MoreMountains.Tools
{
    /// <summary>A scene singleton: Instance is the one in the scene, else a new GameObject holding a T.</summary>
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        _instance = obj.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }

    /// <summary>
    /// A singleton that outlives scene loads: the first one to wake keeps itself across
    /// LoadScene, a later copy destroys its own GameObject. A subclass that overrides Awake
    /// without calling base.Awake() gets neither.
    /// </summary>
    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
                DontDestroyOnLoad(transform.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
