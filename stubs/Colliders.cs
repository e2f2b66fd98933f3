// Stand-in for the engine's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider): world bounds for the plain physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// Axis-aligned world bounds: the shape's local extents times the lossy scale, around the transformed center.
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalExtents { get { return new Vector3(0.5f, 0.5f, 0.5f); } }
		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale, e = LocalExtents;
			e = new Vector3(Mathf.Abs(e.x * s.x), Mathf.Abs(e.y * s.y), Mathf.Abs(e.z * s.z));
			Vector3 c = transform.TransformPoint(LocalCenter);
			min = c - e; max = c + e;
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalExtents
		{
			get
			{
				var e = new Vector3(radius, radius, radius);
				e[direction] = Mathf.Max(radius, height * 0.5f);
				return e;
			}
		}
	}

	// The mesh is not known here: its bounds are a box of `size` (a unit box unless the host sets it).
	public class MeshCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalExtents { get { return size * 0.5f; } }
	}
}
