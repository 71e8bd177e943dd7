// Plain stand-in for Unity's cameras, renderers, materials, particles, text and audio: state only,
// nothing is drawn or played. Unity does not exist on this machine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Material Copy() { Material m = new Material { name = name }; foreach (var kv in props) m.props[kv.Key] = kv.Value; return m; }
		T Get<T>(string n) { object v; return props.TryGetValue(n, out v) ? (T)v : default(T); }
		public Color GetColor(string n) { return Get<Color>(n); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetFloat(string n, float v) { props[n] = v; }
		internal Texture GetTexture(string n) { return Get<Texture>(n); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Vector2 GetTextureOffset(string n) { return Get<Vector2>(n + "_offset"); }
		public void SetTextureOffset(string n, Vector2 v) { props[n + "_offset"] = v; }
		public void SetTextureScale(string n, Vector2 v) { props[n + "_scale"] = v; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { object v; return props.TryGetValue("_MainTex_scale", out v) ? (Vector2)v : new Vector2(1, 1); } set { SetTextureScale("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// This stub gives every renderer its own new Material as a plain field, unlike Unity,
		/// where reading material clones the shared material.
		/// </summary>
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		internal readonly Vector3[] points = new Vector3[2];
		internal float startWidth, endWidth;
		public void SetPosition(int i, Vector3 p) { points[i] = p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class ParticleSystem : Component
	{
		internal bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public float minEmission, maxEmission;
	}

	public class TextMesh : Component { public string text = ""; }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main
		{
			get
			{
				foreach (Behaviour b in Host.behaviours)
					if (b is Camera c && !c.destroyed && c.enabled && c.gameObject.CompareTag("MainCamera") && c.gameObject.activeInHierarchy) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		float focal { get { return Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		// Perspective projection; screen space has its origin at the bottom left, z is the depth.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformDirection(p - transform.position);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(Screen.width / 2f + l.x / z * focal, Screen.height / 2f + l.y / z * focal, l.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 d = new Vector3((s.x - Screen.width / 2f) / focal, (s.y - Screen.height / 2f) / focal, 1);
			return new Ray(transform.position, transform.TransformDirection(d));
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1, volume = 1, time;
		/// <summary>
		/// In this stub isPlaying stays true until Pause or Stop, unlike Unity, where it turns
		/// false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		// Host-side record of the clips started on this source, latest last.
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}
