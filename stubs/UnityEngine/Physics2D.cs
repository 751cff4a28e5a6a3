// Stand-in for the Unity engine (UnityEngine): 2D colliders and the point ray cast against them
using System;

namespace UnityEngine {
	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 offset;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		// The active box under the origin (axis-aligned, scaled by the transform); the nearest (smallest z)
		// if several. The direction is not used: the game casts with a zero direction.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			RaycastHit2D hit = new RaycastHit2D { point = origin };
			float z = 0;
			foreach (GameObject g in EngineHost.objects) if (g.activeInHierarchy) foreach (Component c in g.components) {
				BoxCollider2D b = c as BoxCollider2D;
				if (b == null || !b.enabled) continue;
				Vector3 p = g.transform.position, s = g.transform.lossyScale;
				if (Math.Abs(origin.x - p.x - b.offset.x * s.x) <= Math.Abs(b.size.x * s.x) / 2 && Math.Abs(origin.y - p.y - b.offset.y * s.y) <= Math.Abs(b.size.y * s.y) / 2
					&& (hit.collider == null || p.z < z)) {
					hit.collider = b;
					z = p.z;
				}
			}
			return hit;
		}
	}
}
