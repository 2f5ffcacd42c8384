/*
 * Gives each MonoBehaviour type T one shared instance that survives scene loads, found on the
 * first read of Instance. The getter first takes an object already in the scene and destroys any
 * extra copies. Failing that, it clones a Resources prefab named after the type, or else adds T to
 * a new GameObject. Awake then removes any later copy that is not the chosen instance.
 */
using UnityEngine;

public abstract class ASingleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T _instance;
  public static T Instance
  {
    get
    {
      if (_instance == null)
      {
            // Runs only while the cached instance is null. The first object found is kept, and the
            // whole GameObject of every other copy is destroyed at once.
            T[] instances = FindObjectsOfType(typeof(T)) as T[];

            if (instances.Length > 0)
                 {
                    _instance = instances[0];

                    DontDestroyOnLoad(_instance.gameObject);
                    if (instances.Length > 1)
                    {
                        for (int i = 1; i < instances.Length; i++)
                        {
                            if (instances[i] != null)
                            {
                                DestroyImmediate(instances[i].gameObject);
                            }
                        }
                    }
                }
            if (_instance == null)
            {
                // Looks up an asset whose name equals the type's short name. The asset is cloned,
                // so only the clone is marked to persist.
                _instance = Resources.Load<T>(typeof(T).Name);
                if (_instance)
                {
                    _instance = Instantiate(_instance);
                    DontDestroyOnLoad(_instance.gameObject);
                }
                else
                {
                    GameObject temp = new GameObject();
                    _instance = temp.AddComponent<T>();
                    if (_instance)
                    {
                        temp.name = _instance.GetType().FullName;
                        DontDestroyOnLoad(_instance.gameObject);
                    }
                }

            }
        }
            return _instance;
    }
  }

    protected virtual void Awake()
    {
        // Reading Instance here can itself choose this object when no instance exists yet;
        // otherwise this duplicate's GameObject is destroyed.
        if(this != Instance && this !=null)
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
