/*
 * Gives each subclass T one shared instance that survives scene loads. Instance returns the cached
 * object; if there is none, it finds one in the scene, and failing that it creates a GameObject
 * named after T with that component. Awake claims the slot only when it is empty, and OnDestroy
 * frees it only when the destroyed object holds it.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    // AddComponent runs Awake at once, which keeps the new object across scenes.
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
            DontDestroyOnLoad(gameObject);
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
