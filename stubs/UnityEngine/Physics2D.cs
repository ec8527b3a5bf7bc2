// Stand-in for the Unity engine: 2D colliders for trigger contacts, and the rigidbody's flag.
using System;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;

		internal Vector3 Centre() {
			var scale = transform.lossyScale;
			return transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0);
		}

		// Shapes overlap when they share more than a hair's width, so tiles side by side do not touch.
		internal bool Overlaps(Collider2D other) {
			const float hair = 0.0001f;
			if(this is CircleCollider2D a && other is CircleCollider2D b)
				return Vector3.Distance(Flat(a.Centre()), Flat(b.Centre())) < a.WorldRadius() + b.WorldRadius() - hair;
			if(this is CircleCollider2D circle)
				return ((BoxCollider2D)other).Distance(circle.Centre()) < circle.WorldRadius() - hair;
			if(other is CircleCollider2D other_circle)
				return ((BoxCollider2D)this).Distance(other_circle.Centre()) < other_circle.WorldRadius() - hair;
			var box = (BoxCollider2D)this;
			var other_box = (BoxCollider2D)other;
			var d = box.Centre() - other_box.Centre();
			Vector2 half = box.HalfSize(), other_half = other_box.HalfSize();
			return Math.Abs(d.x) < half.x + other_half.x - hair && Math.Abs(d.y) < half.y + other_half.y - hair;
		}

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, v.y, 0); }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal Vector2 HalfSize() {
			var scale = transform.lossyScale;
			return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
		}

		// How far a point lies from the box, 0 inside it.
		internal float Distance(Vector3 point) {
			var d = point - Centre();
			var half = HalfSize();
			float dx = Math.Max(Math.Abs(d.x) - half.x, 0), dy = Math.Max(Math.Abs(d.y) - half.y, 0);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal float WorldRadius() {
			var scale = transform.lossyScale;
			return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
		}
	}

	public class Rigidbody2D : Component {
		public bool isKinematic;
	}
}
