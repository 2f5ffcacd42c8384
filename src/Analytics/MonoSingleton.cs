using UnityEngine;

namespace Analytics
{
	/// <summary>
	/// T creates itself automatically when referenced, but you can also create an instance
	/// manually, or put one in your scene.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance; //Static instance for a singleton type pattern
		private static bool s_IsDestroyed;

		/// <summary>
		/// Gets the instance of the class. This will create one in your scene if absent
		/// </summary>
		/// <value>The instance of the class</value>
		public static T Instance
		{
			get
			{
				// After any T is destroyed, Instance returns null for the rest of the run, so
				// callers must cope with null.
				if (s_IsDestroyed)
				{
					// Do not create a new one if the Singleton has been destroyed.
					return null;
				}

				if (s_Instance == null)
				{
					// An instance already in the scene is reused before a new one is made.
					s_Instance = FindObjectOfType(typeof(T)) as T;

					if (s_Instance == null) // If still no instance is found, create a new one.
					{
						var tempGameObject = new GameObject(typeof(T).Name);
						// The created object survives scene loads.
						DontDestroyOnLoad(tempGameObject);
						s_Instance = tempGameObject.AddComponent(typeof(T)) as T;
					}
				}

				return s_Instance;
			}
		}

		protected virtual void OnDestroy()
		{
			if (s_Instance)
			{
				Destroy(s_Instance);
			}
			s_Instance = null;
			s_IsDestroyed = true;
		}
	}
}
