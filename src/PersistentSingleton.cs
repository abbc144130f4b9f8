using UnityEngine;

    /// <summary>
    /// It's a simple Singleton that persists between scenes - if you have any reference to this Singleton it will not break 
    /// when we load a new scene
    /// It will also immediately destroy itself of we already have an instance from before for the same reason as above
    /// </summary>
    public abstract class PersistentSingleton<T> : Singleton<T> where T : MonoBehaviour
    {
        protected override void Awake()
        {
                base.Awake();
                // DontDestroyOnLoad only keeps root GameObjects, so this must sit at the scene
                // root.
                DontDestroyOnLoad(gameObject);
        }

    }
