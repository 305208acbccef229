// Stand-in for Unity's physics (Unity engine), plainly: colliders are boxes, spheres or capsules (a capsule is
// tested as its box); Physics.Raycast/RaycastAll test them; trigger and collision messages come from overlaps
// checked each fixed step; a Rigidbody integrates velocity, forces and gravity, and a solid collider of a moving
// Rigidbody is pushed out of the solid colliders without one (its velocity into them is taken away);
// CharacterController.Move moves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
		CollidedSides = 1,
		CollidedAbove = 2,
		CollidedBelow = 4
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		/// <summary>
		/// This is always the transform of the collider that was hit. Unity gives the transform of
		/// that collider's attached Rigidbody when it has one, so there a hit on a child collider
		/// yields the body's object.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	/// <summary>
	/// Only the other collider and a relative velocity are kept. This Collision has no contact
	/// points, unlike Unity's, which lists them in contacts.
	/// </summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		/// <summary>
		/// These give the collider's own transform and object. Unity gives those of the other
		/// collider's Rigidbody when it has one.
		/// </summary>
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
		public float moveLength { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool isTrigger;
		public PhysicMaterial material;
		public PhysicMaterial sharedMaterial;

		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		/// The collider's box in its own space.
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

		internal virtual bool IsSphere { get { return false; } }

		internal Vector3 SphereCenter { get { return transform.TransformPoint(LocalBox.center); } }

		internal float SphereRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return LocalBox.extents.x * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public Bounds bounds
		{
			get
			{
				if (IsSphere)
				{
					float r = SphereRadius;
					return new Bounds(SphereCenter, new Vector3(2 * r, 2 * r, 2 * r));
				}
				return Bounds.Transformed(transform.localToWorldMatrix, LocalBox);
			}
		}

		internal bool Live { get { return enabledValue && !destroyed && gameObject.activeInHierarchy; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			Vector3 normal;
			if (!Intersect(ray, out d, out normal) || d > maxDistance) return false;
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = normal };
			return true;
		}

		internal bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = -ray.direction;
			if (IsSphere)
			{
				Vector3 oc = ray.origin - SphereCenter;
				float r = SphereRadius;
				float b = Vector3.Dot(oc, ray.direction);
				float c = oc.sqrMagnitude - r * r;
				float disc = b * b - c;
				if (disc < 0f) return false;
				float t = -b - Mathf.Sqrt(disc);
				// A ray that starts inside the sphere hits it where it leaves, at the far root.
				// Unity's raycasts do not detect a collider that the ray starts inside.
				if (t < 0f) t = -b + Mathf.Sqrt(disc);
				if (t < 0f) return false;
				distance = t;
				normal = (ray.GetPoint(t) - SphereCenter).normalized;
				return true;
			}
			Vector3 scale = transform.lossyScale;
			if (Mathf.Abs(scale.x) < 1e-6f || Mathf.Abs(scale.y) < 1e-6f || Mathf.Abs(scale.z) < 1e-6f) return false;
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
			Vector3 dir = toLocal.MultiplyVector(ray.direction);
			Bounds box = LocalBox;
			float localDistance;
			if (!box.IntersectRay(new Ray(o, dir), out localDistance)) return false;
			Vector3 localHit = o + dir.normalized * localDistance;
			Vector3 worldHit = transform.TransformPoint(localHit);
			distance = Vector3.Distance(ray.origin, worldHit);
			Vector3 rel = localHit - box.center;
			Vector3 ext = box.extents;
			Vector3 n = Vector3.zero;
			float ax = Mathf.Abs(rel.x / Mathf.Max(ext.x, 1e-6f)), ay = Mathf.Abs(rel.y / Mathf.Max(ext.y, 1e-6f)), az = Mathf.Abs(rel.z / Mathf.Max(ext.z, 1e-6f));
			if (ax >= ay && ax >= az) n = new Vector3(Mathf.Sign(rel.x), 0, 0);
			else if (ay >= az) n = new Vector3(0, Mathf.Sign(rel.y), 0);
			else n = new Vector3(0, 0, Mathf.Sign(rel.z));
			normal = transform.TransformDirection(n).normalized;
			return true;
		}

		internal bool Overlaps(Collider other)
		{
			if (IsSphere && other.IsSphere)
			{
				float r = SphereRadius + other.SphereRadius;
				return (SphereCenter - other.SphereCenter).sqrMagnitude <= r * r;
			}
			if (IsSphere != other.IsSphere)
			{
				Collider sphere = IsSphere ? this : other;
				Collider box = IsSphere ? other : this;
				Vector3 local = box.transform.InverseTransformPoint(sphere.SphereCenter);
				Bounds lb = box.LocalBox;
				Vector3 closest = Vector3.Max(lb.min, Vector3.Min(lb.max, local));
				return (box.transform.TransformPoint(closest) - sphere.SphereCenter).sqrMagnitude <= sphere.SphereRadius * sphere.SphereRadius;
			}
			// Two boxes, capsules or controllers are compared by their world axis-aligned bounds,
			// so a rotated box touches more than its shape does. Unity tests the oriented shapes.
			return bounds.Intersects(other.bounds);
		}

		/// The shortest move that takes this collider out of a fixed one (a sphere against a box or a sphere; a box by
		/// the boxes' bounds).
		internal Vector3 Separation(Collider other)
		{
			if (IsSphere && other.IsSphere)
			{
				Vector3 d = SphereCenter - other.SphereCenter;
				return (d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up) * (SphereRadius + other.SphereRadius - d.magnitude);
			}
			if (IsSphere)
			{
				Transform t = other.transform;
				Vector3 local = t.InverseTransformPoint(SphereCenter);
				Bounds lb = other.LocalBox;
				Vector3 closest = Vector3.Max(lb.min, Vector3.Min(lb.max, local));
				Vector3 away = SphereCenter - t.TransformPoint(closest);
				if (away.sqrMagnitude > 1e-8f) return away.normalized * (SphereRadius - away.magnitude);
				Vector3 s = t.lossyScale, best = Vector3.up;
				float depth = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = Vector3.zero;
					axis[i] = 1f;
					float up = (lb.max[i] - local[i]) * Mathf.Abs(s[i]), down = (local[i] - lb.min[i]) * Mathf.Abs(s[i]);
					if (up < depth) { depth = up; best = t.TransformDirection(axis).normalized; }
					if (down < depth) { depth = down; best = -t.TransformDirection(axis).normalized; }
				}
				return best * (depth + SphereRadius);
			}
			Bounds a = bounds, b = other.bounds;
			Vector3 push = Vector3.zero;
			float least = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
				if (up < least) { least = up; push = Vector3.zero; push[i] = up; }
				if (down < least) { least = down; push = Vector3.zero; push[i] = -down; }
			}
			return push;
		}

		internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			CopyAllFields(source, this, typeof(Component));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(2 * radius, 2 * radius, 2 * radius)); } }
		internal override bool IsSphere { get { return true; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Bounds LocalBox
		{
			get
			{
				Vector3 size = new Vector3(2 * radius, 2 * radius, 2 * radius);
				size[direction] = Mathf.Max(height, 2 * radius);
				return new Bounds(center, size);
			}
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		Vector3 lastVelocity;

		public bool isGrounded { get; private set; }
		public Vector3 velocity { get { return lastVelocity; } }

		internal override Bounds LocalBox
		{
			get { return new Bounds(center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius)); }
		}

		/// <summary>
		/// The character is moved by the whole motion with no sweep, so walls and ceilings do not
		/// stop it. The flags never hold Sides or Above, and slopeLimit and stepOffset are not
		/// read. Only a short downward ray from the feet sets isGrounded and lifts the character
		/// onto what it finds, and OnControllerColliderHit is sent only for that ground. Unity's
		/// Move slides the character along everything it meets.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			// This is the asked motion over Time.deltaTime, not the motion done, so the lift onto
			// the ground is not in it. Unity reports the movement that actually happened.
			lastVelocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			CollisionFlags flags = CollisionFlags.None;
			isGrounded = false;
			Bounds b = bounds;
			RaycastHit ground;
			Vector3 feet = new Vector3(b.center.x, b.min.y, b.center.z);
			if (Physics.Raycast(new Ray(feet + Vector3.up * 0.1f, Vector3.down), out ground, 0.2f + Mathf.Max(0f, -motion.y), ~0, this))
			{
				isGrounded = true;
				flags |= CollisionFlags.Below;
				if (ground.point.y > feet.y) transform.position += Vector3.up * (ground.point.y - feet.y);
				ControllerColliderHit hit = new ControllerColliderHit { controller = this, collider = ground.collider, point = ground.point, normal = ground.normal, moveDirection = motion.normalized, moveLength = motion.magnitude };
				SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}

		/// <summary>
		/// speed.y is kept here, and gravity is added as a fixed speed on each call. Unity's
		/// SimpleMove ignores the y part of speed.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			Move((speed + Physics.gravity) * Time.deltaTime);
			return isGrounded;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 f)
		{
			AddForce(f, ForceMode.Force);
		}

		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: force += f * mass; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(f), mode);
		}

		/// <summary>
		/// This sets the transform at once. Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p)
		{
			transform.position = p;
		}

		public void MoveRotation(Quaternion r)
		{
			transform.rotation = r;
		}

		/// <summary>
		/// This is true whenever the speed is below 0.001. Unity puts a body to sleep only after
		/// its energy has stayed below sleepThreshold for a while.
		/// </summary>
		public bool IsSleeping()
		{
			return velocity.sqrMagnitude < 1e-6f;
		}

		/// <summary>
		/// Rotation is never integrated: angularVelocity, angularDrag, freezeRotation, centerOfMass
		/// and the FreezeRotation constraints are not read.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				force = Vector3.zero;
				return;
			}
			Vector3 acceleration = force / mass + (useGravity ? Physics.gravity : Vector3.zero);
			ConstantForce cf = GetComponent<ConstantForce>();
			// Only force is applied. Unity's ConstantForce also applies relativeForce, torque and
			// relativeTorque.
			if (cf != null && cf.enabled) acceleration += cf.force / mass;
			velocity += acceleration * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			Vector3 step = velocity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			transform.position += step;
			force = Vector3.zero;
		}

		internal override void CopyStateFrom(Component source, Func<Object, Object> remap)
		{
			CopyAllFields(source, this, typeof(Component));
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
		public Vector3 relativeForce;
		public Vector3 torque;
		public Vector3 relativeTorque;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<long> ignored = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static long PairKey(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		public static void IgnoreCollision(Collider a, Collider b)
		{
			IgnoreCollision(a, b, true);
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ignore) ignored.Add(PairKey(a, b)); else ignored.Remove(PairKey(a, b));
		}

		static IEnumerable<Collider> LiveColliders()
		{
			return Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live);
		}

		internal static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask, Collider except)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				if (c == except || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Collider except)
		{
			RaycastHit[] hits = Cast(ray, maxDistance, layerMask, except);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray, out hitInfo, maxDistance, layerMask, null);
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, null);
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return Cast(ray, Mathf.Infinity, DefaultRaycastLayers, null);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray, maxDistance, layerMask, null);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(new Ray(origin, direction), maxDistance, layerMask, null);
		}

		/// One fixed step: rigidbodies move, then overlaps give the trigger and collision messages.
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody r in Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				r.Integrate(dt);
			}
			List<Collider> live = LiveColliders().ToList();
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Any pair with a Rigidbody or a CharacterController is tested, so a kinematic
					// body against a static or kinematic solid, or a controller against a wall,
					// gets OnCollision messages. Unity sends no collision messages for those
					// pairs, and a controller gets OnControllerColliderHit instead.
					if (a.attachedRigidbody == null && b.attachedRigidbody == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					long key = PairKey(a, b);
					// Layers are not consulted here. Unity also skips pairs whose layers are set
					// to ignore each other in its layer collision matrix.
					if (ignored.Contains(key) || !a.Overlaps(b)) continue;
					now[key] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
			{
				Notify(p.Value.Key, p.Value.Value, contacts.ContainsKey(p.Key) ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in contacts)
			{
				if (!now.ContainsKey(p.Key)) Notify(p.Value.Key, p.Value.Value, "Exit");
			}
			contacts.Clear();
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in now)
			{
				contacts[p.Key] = p.Value;
				Separate(p.Value.Key, p.Value.Value);
				Separate(p.Value.Value, p.Value.Key);
			}
		}

		/// Contact response: a solid collider of a moving Rigidbody leaves a fixed solid or a kinematic body; two moving
		/// bodies share the push and the speed along it by their masses. Sliding on what it presses slows a body: the
		/// mean of the two colliders' dynamic friction times the speed taken along the push.
		static void Separate(Collider a, Collider b)
		{
			Rigidbody r = a.attachedRigidbody, o = b.attachedRigidbody;
			if (!a || !b || a.isTrigger || b.isTrigger || r == null || r.isKinematic || !a.Overlaps(b)) return;
			Vector3 push = a.Separation(b);
			if (push.sqrMagnitude < 1e-12f) return;
			bool moving = o != null && !o.isKinematic;
			float share = moving ? o.mass / (r.mass + o.mass) : 1f;
			r.transform.position += push * share;
			if (moving) o.transform.position -= push * (1f - share);
			Vector3 normal = push.normalized, relative = moving ? r.velocity - o.velocity : r.velocity;
			float into = Vector3.Dot(relative, normal);
			if (into >= 0f) return;
			Vector3 slide = relative - normal * into;
			// Only dynamic friction is used, as the mean of the two colliders' values. The
			// materials' staticFriction and bounciness are never read, so bodies neither hold by
			// static friction nor bounce as they do in Unity.
			float friction = Mathf.Min(slide.magnitude, -into * (Friction(a) + Friction(b)) / 2f);
			Vector3 change = -normal * into - slide.normalized * friction;
			r.velocity += change * share;
			if (moving) o.velocity -= change * (1f - share);
		}

		static float Friction(Collider c)
		{
			PhysicMaterial m = c.material ?? c.sharedMaterial;
			return m == null ? 0.6f : m.dynamicFriction;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (!a || !b) return;
			if (a.isTrigger || b.isTrigger)
			{
				Messages.Send(a.gameObject, "OnTrigger" + phase, b, true);
				if (a && b) Messages.Send(b.gameObject, "OnTrigger" + phase, a, true);
				return;
			}
			Vector3 va = a.attachedRigidbody == null ? Vector3.zero : a.attachedRigidbody.velocity;
			Vector3 vb = b.attachedRigidbody == null ? Vector3.zero : b.attachedRigidbody.velocity;
			Messages.Send(a.gameObject, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va }, true);
			if (a && b) Messages.Send(b.gameObject, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb }, true);
		}
	}
}
