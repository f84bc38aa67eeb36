/*
 * Gives each MonoBehaviour subclass T one shared instance. The first read of instance reuses a T
 * found in the loaded scenes or else creates a new GameObject carrying T, and Awake keeps that
 * object across scene loads.
 */
using UnityEngine;

public abstract class MonoSingleton< T > : MonoBehaviour
    where T : MonoSingleton< T >
{
    private static volatile T _instance;

    protected MonoSingleton() { }

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    // The new GameObject is named after the type and gets T at creation, so
                    // GetComponent finds it at once.
                    GameObject _mono = new GameObject(typeof(T).Name, typeof(T));
                    _instance = _mono.GetComponent< T >();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, as WebSocketGameManager does, or their
    /// object is destroyed when the scene changes.
    /// </summary>
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
