using UnityEngine;

/// <summary>
/// One instance of T per scene: the scene's own one, or a new object carrying T when none exists.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is looked up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // The last one to wake is the instance, so a configured scene object replaces one made on demand.
        _instance = this as T;
    }
}
