// A plain stand-in of the Unity engine for running this game's scripts: art, animation and UI components, kept and not drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object {}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
	}

	/// <summary>Curves are kept, not played.</summary>
	public class AnimationClip : Object {
		readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }
	}

	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {}

	public class Text : Behaviour {
		public string text;
	}

	public class GraphicRaycaster : Behaviour {}
}
