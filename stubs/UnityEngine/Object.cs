// A plain stand-in of the Unity engine for running this game's scripts: objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return id; }

		/// <summary>Null and destroyed objects are ignored; the rest leave the scene at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject g && Alive(g)) Engine.pending.Add(g);
		}
		/// <summary>Builds a fresh copy of a prefab into the scene, places and names it, then wakes it.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject prefab = (GameObject)original;
			// Unlike Unity, which clones the original as it is now, this stub reruns the prefab's
			// builder, so changes made to the loaded prefab do not carry over, and only a
			// GameObject made by a builder can be passed.
			GameObject copy = Resources.Build(prefab.builder);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = prefab.name + "(Clone)";
			Engine.Enter(copy);
			return copy;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal Func<GameObject> builder;
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			Attach(new Transform());
			if (Engine.building == 0) Engine.Enter(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Unity sends OnEnable or OnDisable here; this stub only runs a pending Awake when the
		/// object turns on.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			if (value) Engine.Wake(this);
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			Engine.Wake(this);
			return c;
		}
		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		/// <summary>Active objects only; a name with '/' is a path down the hierarchy, starting at any object.</summary>
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			foreach (GameObject o in Engine.objects.ToList()) {
				if (!o.activeInHierarchy || o.name != path[0]) continue;
				Transform t = o.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.children.FirstOrDefault(c => c.name == path[i] && c.gameObject.activeSelf);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field in this stub; in Unity enabled is a property whose change sends OnEnable
		/// or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StartCoroutine(string methodName) { StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }
		/// <summary>
		/// Writes to standard output here, where Unity logs through Debug.Log.
		/// </summary>
		public static void print(object message) { Console.WriteLine(message); }
	}

	/// <summary>Local position, rotation and scale; the world values come down the parents.</summary>
	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal N.Vector3 local;
		internal N.Quaternion localRotation = N.Quaternion.Identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		internal N.Vector3 lossyScale { get { return parent == null ? localScale.Num : parent.lossyScale * localScale.Num; } }
		internal N.Vector3 TransformPoint(N.Vector3 p) { return position.Num + N.Vector3.Transform(p * lossyScale, rotation.q); }

		public Vector3 localPosition { get { return Vector3.From(local); } set { local = value.Num; } }
		public Vector3 position {
			get { return parent == null ? localPosition : Vector3.From(parent.TransformPoint(local)); }
			set { local = parent == null ? value.Num : N.Vector3.Transform(value.Num - parent.position.Num, N.Quaternion.Inverse(parent.rotation.q)) / parent.lossyScale; }
		}
		public Quaternion rotation {
			get { return new Quaternion(parent == null ? localRotation : parent.rotation.q * localRotation); }
			set { localRotation = parent == null ? value.q : N.Quaternion.Inverse(parent.rotation.q) * value.q; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return new Quaternion(localRotation).eulerAngles; } set { localRotation = Quaternion.Euler(value).q; } }
		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>A path of child names; inactive children are found too.</summary>
		public Transform FindChild(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		/// <summary>Turns about the local axes.</summary>
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z)).q; }
		/// <summary>Points the local z axis at the point, with the local y axis as near the world's up as it goes.</summary>
		public void LookAt(Vector3 worldPosition) {
			N.Vector3 forward = worldPosition.Num - position.Num;
			N.Vector3 right = N.Vector3.Cross(N.Vector3.UnitY, forward);
			if (right.LengthSquared() < 1e-12f) return;
			forward = N.Vector3.Normalize(forward);
			right = N.Vector3.Normalize(right);
			N.Vector3 up = N.Vector3.Cross(forward, right);
			rotation = new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1)));
		}
	}
}
