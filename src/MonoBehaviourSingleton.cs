/*
 * Gives each subclass T a lazily resolved static Instance. The first access searches loaded scene
 * objects for a T and uses the first found, logging an error when several exist. When none exists,
 * it creates a new GameObject named after T.
 */
using UnityEngine;

// Inherit from this base class to create a singleton.
// e.g. public class MyClassName : MonoBehaviourSingleton<MyClassName> {}
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Cached per closed generic type, so each T has its own instance.
    /// </summary>
    protected static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                T[] foundObjects = FindObjectsOfType(typeof(T)) as T[];
                if (foundObjects.Length > 0)
                {
                    _instance = foundObjects[0];
                }
                if (foundObjects.Length > 1)
                {
                    Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
                }
                if (_instance == null)
                {
                    GameObject go = new GameObject();
                    T f = go.AddComponent<T>();
                    go.name = typeof(T).Name;

                    _instance = f;
                }
            }
            return _instance;
        }
    }
}
