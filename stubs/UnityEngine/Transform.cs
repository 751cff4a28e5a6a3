// Stand-in for the Unity engine (UnityEngine): Transform, position/rotation/scale in a parent chain
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		// Local point to world point through the whole chain (the full TRS of each level).
		Vector3 ToWorld(Vector3 p) {
			p = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentValue == null ? p : parentValue.ToWorld(p);
		}
		Vector3 ToLocal(Vector3 w) {
			if (parentValue != null) w = parentValue.ToLocal(w);
			return Div(Quaternion.Inverse(localRotation) * (w - localPosition), localScale);
		}
		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.ToWorld(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.ToLocal(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation, so under a rotated parent with
		/// uneven scale this gives another value than Unity, which takes lossyScale from the world
		/// matrix.
		/// </summary>
		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent { get { return parentValue; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentValue != null) parentValue.children.RemoveAll(c => ReferenceEquals(c, this));
			parentValue = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			EngineHost.Touch(gameObject);
		}
		internal void Link(Transform p) { parentValue = p; p.children.Add(this); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
