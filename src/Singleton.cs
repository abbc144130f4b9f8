using UnityEngine;

/// <summary>
/// The most simple form of a Singleton. If we already have an instance from before it will immediately destroy itself
/// Simple Singletons should be used sparingly because they are too strict
/// </summary>
public abstract class Singleton<T> : StaticInstance<T> where T : MonoBehaviour
    {
        protected override void Awake()
        {
            // Keeps the first instance, and a later copy destroys its whole GameObject.
            if (Instance != null)
                Destroy(gameObject);
            else
                base.Awake();
        }
    }
