// Stand-in for Unity's rendering, animation and audio components: they hold plain state and draw,
// animate or sound nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader here, while Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : new Vector2(1, 1); }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : new Vector2(0, 0); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		// Nothing is drawn, so nothing is seen unless the host says so.
		public bool isVisible = false;
		public Material sharedMaterial;
		Material own;

		// The renderer's own copy of the shared material, made on first use.
		public Material material
		{
			get
			{
				if (own == null) sharedMaterial = own = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
				return own;
			}
			set { sharedMaterial = own = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public float startWidth { get; private set; }
		public float endWidth { get; private set; }
		public Color startColor { get; private set; }
		public Color endColor { get; private set; }
		public Vector3[] positions { get; private set; }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { positions = new Vector3[count]; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		// Hands out and takes copies, as Unity does.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int vertexCount { get { return verts.Length; } }
		/// <summary>
		/// The body is empty here, while Unity recomputes the mesh's bounding box from its
		/// vertices.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Light : Behaviour
	{
		public float range = 10;
		public float intensity = 1;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public static class GL
	{
		public static bool wireframe;
	}

	public class ParticleSystem : Component { }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public float time;
		public float length;
		internal bool playing;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, length = clip.length }); }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool isPlaying { get { return states.Exists(s => s.playing); } }

		public bool Play()
		{
			// Every state starts playing here, while Unity's Play() plays only the default clip.
			foreach (AnimationState s in states) s.playing = true;
			return states.Count > 0;
		}

		// Time moves by speed and is held within 0..length; a state stops at either end.
		internal void Step(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.playing) continue;
				s.time = Mathf.Clamp(s.time + s.speed * dt, 0, s.length);
				if ((s.speed > 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) s.playing = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float startedAt;

		// A clip that does not loop stops after its length.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time < startedAt + clip.length); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
	}
}
