// Stand-in for Unity's NavMesh, NavMeshAgent, NavMeshObstacle and NavMeshPath (Unity engine): the walkable ground is
// the boxes a scene declares (each on a named navigation layer); a path is the straight line between two points;
// an agent walks straight to its destination at its speed, turning toward it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public float distance;
		public bool hit;
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;

		public void ClearCorners()
		{
			corners = new Vector3[0];
		}
	}

	public static class NavMesh
	{
		static readonly List<string> layers = new List<string> { "Default", "Not Walkable", "Jump" };
		static readonly List<KeyValuePair<Bounds, int>> areas = new List<KeyValuePair<Bounds, int>>();

		/// The host's part: a box of walkable ground on a navigation layer, as the scene's baked NavMesh would hold.
		public static void AddWalkableArea(Bounds area, string layer)
		{
			areas.Add(new KeyValuePair<Bounds, int>(area, GetNavMeshLayerFromName(layer)));
		}

		internal static void Clear()
		{
			areas.Clear();
		}

		public static int GetNavMeshLayerFromName(string name)
		{
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit();
			float best = float.MaxValue;
			foreach (KeyValuePair<Bounds, int> area in areas)
			{
				if ((allowedMask & (1 << area.Value)) == 0) continue;
				Vector3 p = area.Key.ClosestPoint(sourcePosition);
				float d = Vector3.Distance(p, sourcePosition);
				if (d <= maxDistance && d < best)
				{
					best = d;
					hit.position = p;
					hit.distance = d;
					hit.hit = true;
				}
			}
			return hit.hit;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			NavMeshHit from, to;
			if (!SamplePosition(sourcePosition, out from, 2f, passableMask))
			{
				path.ClearCorners();
				path.status = NavMeshPathStatus.PathInvalid;
				return false;
			}
			bool reached = SamplePosition(targetPosition, out to, 2f, passableMask);
			path.corners = new Vector3[] { from.position, reached ? to.position : targetPosition };
			path.status = reached ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
			return true;
		}
	}

	public class NavMeshAgent : Behaviour, IFrameTicked
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		/// <summary>
		/// Neither acceleration nor avoidancePriority is read anywhere here. The agent moves at
		/// full speed from its first tick, where Unity's agent accelerates up to speed.
		/// </summary>
		public float acceleration = 8f;
		public int avoidancePriority = 50;
		public float stoppingDistance;
		public int walkableMask = -1;

		Vector3 destination;
		bool moving;

		public float remainingDistance
		{
			get { return moving ? Vector3.Distance(transform.position, destination) : 0f; }
		}

		/// <summary>
		/// Always returns true and computes no path. Unity returns false when the destination
		/// cannot be requested.
		/// </summary>
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return NavMesh.CalculatePath(transform.position, targetPosition, walkableMask, path);
		}

		public void Stop(bool stopUpdates)
		{
			moving = false;
		}

		public void Resume()
		{
			moving = true;
		}

		void IFrameTicked.Tick(float deltaTime)
		{
			if (!enabled || !moving) return;
			Vector3 to = destination - transform.position;
			to.y = 0f;
			if (to.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) return;
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(destination.x, transform.position.y, destination.z), speed * deltaTime);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to), angularSpeed * deltaTime);
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		/// <summary>
		/// Has no effect in this stub. In Unity, carving cuts the obstacle out of the NavMesh.
		/// </summary>
		public bool carving;
	}
}
