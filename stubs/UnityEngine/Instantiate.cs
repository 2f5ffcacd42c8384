// Stand-in for Unity's engine (UnityEngine): Instantiate, copying a hierarchy as Unity's serializer does - fresh
// components, then their serialized fields, with references into the hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		// also serves the scripts' Instantiate(Object) calls, with T = Object
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				// Objects that are neither GameObjects nor components get a memberwise copy of
				// every field, unserialized ones included, unlike Unity, which copies such objects
				// through its serializer.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			EngineHost.hold++;
			try
			{
				GameObject root = CopyTree(src, null, map, made);
				root.name = src.name + "(Clone)";
				root.transform.position = position ?? src.transform.position;
				root.transform.rotation = position.HasValue ? rotation : src.transform.rotation;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			}
			finally { EngineHost.hold--; }
			if (EngineHost.hold == 0) foreach (GameObject g in made) EngineHost.SyncGo(g);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			made.Add(g);
			map[src] = g;
			map[src.transform] = g.transform;
			Transform t = g.transform;
			t.Attach(parent);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = EngineHost.Attach(g, c.GetType());
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, t, map, made);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		// serialized fields: public or [SerializeField]; not static, readonly or [NonSerialized]; of a type Unity can store
		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType))
						list.Add(f);
			return fields[type] = list.ToArray();
		}

		// the game's (or a plug-in's) own types, not .NET's (Dictionary is [Serializable] but Unity does not store it)
		static bool Mine(Type t) => !(t.Namespace ?? "").StartsWith("System");

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool Storable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
			if (e != null) return !e.IsArray && !IsList(e) && Storable(e);
			// Structs count as storable only from the UnityEngine namespace, so fields of the
			// game's own [Serializable] structs keep their defaults on the copy, unlike Unity,
			// which stores and copies those structs.
			if (t.IsValueType) return t.Namespace == "UnityEngine";
			return t.IsClass && !t.IsAbstract && Mine(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(to.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
		}

		static object Copy(object v, Type type, Dictionary<object, object> map)
		{
			if (v == null || v is string || type.IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
			if (v is Array a)
			{
				Type e = type.GetElementType();
				Array r = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), e, map), i);
				return r;
			}
			if (v is IList l)
			{
				Type e = type.GetGenericArguments()[0];
				IList r = (IList)Activator.CreateInstance(type);
				foreach (object x in l) r.Add(Copy(x, e, map));
				return r;
			}
			object n = Activator.CreateInstance(type, true); // a [Serializable] class: a deep copy
			CopyFields(v, n, map);
			return n;
		}
	}
}
