// Stand-in for Unity's engine (UnityEngine): GameObject, its components, activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Cube = 3 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool kept, prefab;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			prefab = EngineHost.prefabDepth > 0;
			(prefab ? EngineHost.prefabs : EngineHost.scene).Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t is not null; t = t.parent)
					if (!t.gameObject.activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			EngineHost.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component c = EngineHost.Attach(this, componentType);
			if (c is MonoBehaviour b) EngineHost.Sync(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t && !c.destroyed) return t;
			return default;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		// this object and its descendants, depth first; inactive ones only when asked
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.comps)
				if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform child in g.transform.children) Collect(child.gameObject, found, includeInactive);
		}

		// to every MonoBehaviour of an active object; a method without parameters is called without value
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is skipped silently in this stub, while Unity's
			// default logs an error that the message has no receiver.
			if (!activeInHierarchy) return;
			for (int i = 0; i < comps.Count; i++)
				if (comps[i] is MonoBehaviour b && !b.dying) EngineHost.Send(b, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.scene)
				if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in EngineHost.scene)
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Only a MeshRenderer is added in this stub, while Unity also adds a MeshFilter with the
		/// shape's mesh and a matching collider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent<MeshRenderer>();
			return g;
		}
	}
}
