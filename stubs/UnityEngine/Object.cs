// Stand-in for Unity's engine (UnityEngine): Object, its lifetime and Unity's "destroyed equals null".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		string _name = "";
		internal bool destroyed, dying;

		public virtual string name { get => _name; set => _name = value; }

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		// at the end of the frame in which t seconds have passed
		public static void Destroy(Object obj, float t = 0f)
		{
			if (Alive(obj)) EngineHost.destroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => EngineHost.Kill(obj);

		// the root of obj's hierarchy survives scene loads
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g is null) return;
			Transform t = g.transform;
			while (t.parent is not null) t = t.parent;
			t.gameObject.kept = true;
		}

		// live objects of the scene on active GameObjects, in creation order; the array's element type is `type`
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in EngineHost.scene)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.comps)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}
}
