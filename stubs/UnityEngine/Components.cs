// Stand-in for Unity's assets and built-in components: no Unity here, so they hold values only.
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Canvas : Component { }
	public class Collider2D : Component { }
	public class ParticleEmitter : Component { }
	public class ParticleSystem : Component { }

	public class Renderer : Component {
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>The animation parameters only; no animation plays.</summary>
	public class Animator : Component {
		Dictionary<string, float> values = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public float GetFloat(string name) { float value; values.TryGetValue(name, out value); return value; }
		public int GetInteger(string name) { return (int)GetFloat(name); }
	}
}
