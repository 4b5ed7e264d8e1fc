// A plain stand-in of the Unity engine for running this game's scripts: bodies, colliders and one plain physics step.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class Rigidbody : Component {
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;
		/// <summary>The engine's default force mode: force / mass over one step.</summary>
		public void AddForce(Vector3 force) { velocity = Vector3.From(velocity.Num + force.Num / mass * Time.deltaTime); }
	}

	public class Collider : Component {
		public bool isTrigger;
		/// <summary>The nearest Rigidbody on its object or above; none makes the collider static.</summary>
		internal Rigidbody body {
			get {
				for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	/// <summary>A box along the axes: center and size in its object's space, scaled by the scales above; rotation left out.</summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal (N.Vector3 min, N.Vector3 max) bounds {
			get {
				N.Vector3 c = transform.TransformPoint(center.Num), half = N.Vector3.Abs(size.Num * transform.lossyScale) / 2;
				return (c - half, c + half);
			}
		}
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f, motorTorque, brakeTorque;
		public float rpm { get; private set; }
		public bool isGrounded { get; private set; }

		/// <summary>The wheel's own x axis in the world: it flips when the tank turns about y.</summary>
		N.Vector3 axis { get { return N.Vector3.Transform(N.Vector3.UnitX, transform.rotation.q); } }

		internal N.Vector3 Drive(N.Vector3 v, float mass) {
			if (!isGrounded) return v;
			float along = N.Vector3.Dot(v, axis), step = Time.deltaTime / radius / mass;
			float driven = along + motorTorque * step, brake = brakeTorque * step;
			driven = driven > 0 ? Math.Max(0, driven - brake) : Math.Min(0, driven + brake);
			return v + axis * (driven - along);
		}

		/// <summary>Grounded while the wheel's bottom is at most 0.05 above a ground top under it and not more than radius below; returns how far it sinks.</summary>
		internal float Ground(List<(N.Vector3 min, N.Vector3 max)> ground, N.Vector3 v) {
			Vector3 c = transform.position;
			float bottom = c.y - radius, sink = 0;
			isGrounded = false;
			foreach (var g in ground.Where(g => c.x >= g.min.X && c.x <= g.max.X && bottom <= g.max.Y + 0.05f && bottom >= g.max.Y - radius)) {
				isGrounded = true;
				sink = Math.Max(sink, g.max.Y - bottom);
			}
			rpm = isGrounded ? N.Vector3.Dot(v, axis) / (2 * MathF.PI * radius) * 60 : 0;
			return sink;
		}
	}

	/// <summary>Gravity, wheels, solid contact with static boxes, and trigger messages; no rotation of bodies, friction or bounce.</summary>
	static class Physics {
		internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Step() {
			List<Component> live = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
			List<BoxCollider> boxes = live.OfType<BoxCollider>().ToList();
			var ground = boxes.Where(b => !b.isTrigger && b.body == null).Select(b => b.bounds).ToList();
			foreach (Rigidbody body in live.OfType<Rigidbody>().Where(b => !b.isKinematic)) {
				List<WheelCollider> wheels = live.OfType<WheelCollider>().Where(w => w.body == body).ToList();
				N.Vector3 v = body.velocity.Num;
				if (body.useGravity) v.Y -= 9.81f * Time.deltaTime;
				foreach (WheelCollider w in wheels) v = w.Drive(v, body.mass);
				body.transform.position = Vector3.From(body.transform.position.Num + v * Time.deltaTime);
				float lift = wheels.Select(w => w.Ground(ground, v)).DefaultIfEmpty(0).Max();
				if (wheels.Any(w => w.isGrounded)) {
					v.Y = Math.Max(v.Y, 0);
					body.transform.position = Vector3.From(body.transform.position.Num + N.Vector3.UnitY * lift);
				}
				foreach (BoxCollider box in boxes.Where(b => !b.isTrigger && b.body == body))
					foreach (var g in ground) v = PushOut(box, g, v);
				body.velocity = Vector3.From(v);
			}
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && (a.body != null || b.body != null) && a.body != b.body && Overlap(a.bounds, b.bounds)) now.Add((a, b));
				}
			var before = touching;
			touching = now;
			foreach (var (a, b) in now) {
				string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(a, message, b);
				Tell(b, message, a);
			}
			foreach (var (a, b) in before.Where(p => !now.Contains(p) && boxes.Contains(p.Item1) && boxes.Contains(p.Item2))) {
				Tell(a, "OnTriggerExit", b);
				Tell(b, "OnTriggerExit", a);
			}
		}

		/// <summary>Boxes meet in x and y (the game is 2D); touching edges do not count.</summary>
		static bool Overlap((N.Vector3 min, N.Vector3 max) a, (N.Vector3 min, N.Vector3 max) b) {
			return a.min.X < b.max.X && b.min.X < a.max.X && a.min.Y < b.max.Y && b.min.Y < a.max.Y;
		}

		/// <summary>A solid box is pushed out of a static one along the shallower of x and y, and its body stops on that axis.</summary>
		static N.Vector3 PushOut(BoxCollider box, (N.Vector3 min, N.Vector3 max) g, N.Vector3 v) {
			var m = box.bounds;
			if (!Overlap(m, g)) return v;
			float dx = Math.Min(m.max.X - g.min.X, g.max.X - m.min.X), dy = Math.Min(m.max.Y - g.min.Y, g.max.Y - m.min.Y);
			N.Vector3 shift = dx < dy
				? new N.Vector3(m.min.X + m.max.X < g.min.X + g.max.X ? -dx : dx, 0, 0)
				: new N.Vector3(0, m.min.Y + m.max.Y < g.min.Y + g.max.Y ? -dy : dy, 0);
			Transform t = box.body.transform;
			t.position = Vector3.From(t.position.Num + shift);
			if (dx < dy) v.X = 0; else v.Y = 0;
			return v;
		}

		/// <summary>The message goes to the scripts on the collider's object and on its body's object.</summary>
		static void Tell(BoxCollider c, string message, BoxCollider other) {
			var scripts = c.gameObject.components.OfType<MonoBehaviour>().ToList();
			if (c.body != null && c.body.gameObject != c.gameObject) scripts.AddRange(c.body.gameObject.components.OfType<MonoBehaviour>());
			foreach (MonoBehaviour m in scripts) Engine.Call(m, message, other);
		}
	}
}
