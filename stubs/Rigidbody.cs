// Stand-in for the engine's Rigidbody, RigidbodyConstraints, Collision, ContactPoint, Joint and SpringJoint (plain physics state).
namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public float sleepVelocity = 0.14f;
		public float sleepAngularVelocity = 0.14f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		bool Frozen(RigidbodyConstraints c) { return (constraints & c) != 0; }

		// One fixed step: drag slows the velocity, the body moves by it and turns by the angular velocity (radians/s), frozen axes kept.
		internal void Step(float dt)
		{
			if (isKinematic) return;
			if (drag > 0) velocity *= 1f / (1f + drag * dt);
			Vector3 d = velocity * dt;
			if (Frozen(RigidbodyConstraints.FreezePositionX)) d.x = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionY)) d.y = 0;
			if (Frozen(RigidbodyConstraints.FreezePositionZ)) d.z = 0;
			if (d != Vector3.zero) transform.position += d;
			Vector3 w = angularVelocity * (dt * Mathf.Rad2Deg);
			if (Frozen(RigidbodyConstraints.FreezeRotationX)) w.x = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationY)) w.y = 0;
			if (Frozen(RigidbodyConstraints.FreezeRotationZ)) w.z = 0;
			if (w != Vector3.zero) transform.rotation = Quaternion.Euler(w) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		internal Vector3 _point, _normal;
		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Joint : Component
	{
		Rigidbody _connected;
		internal float rest = -1f;
		public float breakForce = float.PositiveInfinity;
		public Rigidbody connectedBody { get { return _connected; } set { _connected = value; rest = -1f; } }
	}

	// Keeps its object at the distance it had from the connected body when connected; a pull of
	// spring * stretch above breakForce breaks the joint (it removes itself).
	public class SpringJoint : Joint
	{
		public float spring = 10f;

		internal void Step()
		{
			if (connectedBody == null) return;
			Vector3 anchor = connectedBody.transform.position, p = transform.position;
			float d = Vector3.Distance(p, anchor);
			if (rest < 0f) { rest = d; return; }
			if (d <= rest || d <= 0f) return;
			if (spring * (d - rest) > breakForce) { Destroy(this); connectedBody = null; return; }
			transform.position = anchor + (p - anchor) * (rest / d);
		}
	}
}
