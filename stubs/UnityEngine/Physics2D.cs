// Stand-in for Unity's engine (UnityEngine): 2D colliders and a point-test raycast.
namespace UnityEngine
{
	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct LayerMask
	{
		public static int NameToLayer(string name) => name == "Default" ? 0 : name == "Ignore Raycast" ? 2 : -1;
	}

	public static class Physics2D
	{
		// only the point test (direction zero) the scripts do: the box holding the point that is nearest the camera (lowest z)
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 pos = box.transform.position, s = box.transform.lossyScale;
				float hw = System.Math.Abs(box.size.x * s.x) / 2, hh = System.Math.Abs(box.size.y * s.y) / 2;
				if (System.Math.Abs(origin.x - pos.x) > hw || System.Math.Abs(origin.y - pos.y) > hh) continue;
				if (hit.collider == null || pos.z < hit.collider.transform.position.z) hit.collider = box;
			}
			return hit;
		}
	}
}
