// Stand-in for Unity's engine (UnityEngine): Transform; world position = parent's position + parent's lossy scale x
// localPosition (rotations are kept but never turn positions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		/// <summary>
		/// rotation here is only the local rotation, unlike Unity, where it also takes in every
		/// parent's rotation.
		/// </summary>
		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
			set => localPosition = _parent is null ? value : Div(value - _parent.position, _parent.lossyScale);
		}

		static Vector3 Div(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);

		public Transform parent { get => _parent; set => SetParent(value); }

		// as in Unity, the world position and scale stay unless told otherwise
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (ReferenceEquals(p, _parent)) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Attach(p);
			if (worldPositionStays)
			{
				position = pos;
				localScale = p is null ? scale : Div(scale, p.lossyScale);
			}
			if (wasActive != gameObject.activeInHierarchy) EngineHost.SyncTree(gameObject);
		}

		internal void Attach(Transform p)
		{
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}
}
