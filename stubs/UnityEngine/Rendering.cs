// Stand-in for the Unity engine (UnityEngine): materials, renderers, text, particles and animation
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureScale = Vector2.one;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;	// the renderer this is the per-renderer instance of

		public Material() { name = ""; }
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTextureScale = source.mainTextureScale;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;

		// The renderer's own copy of its material, made on first use ("X (Instance)"); a clone of
		// the renderer makes its own copy again, as with Unity's Instantiate.
		public Material material {
			get {
				if (sharedMaterial == null || sharedMaterial.owner != this) {
					var m = sharedMaterial != null ? new Material(sharedMaterial) : new Material { name = "Default-Material" };
					m.name += " (Instance)";
					m.owner = this;
					sharedMaterial = m;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Vector2 pixelOffset;
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
	}

	public class Animation : Behaviour {
		public bool isPlaying { get; private set; }
		public string playing;
		public bool Play() { return Play("default"); }
		public bool Play(string animation) { playing = animation; isPlaying = true; return true; }
		public void Stop() { playing = null; isPlaying = false; }
	}
}
