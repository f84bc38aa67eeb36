// Stands in for Unity's built-in components (Animator, renderers, colliders, audio) and plain assets.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		internal float started;

		public bool IsName(string name) { return state != null && (name == state || name.EndsWith("." + state)); }

		// A state's clip is art that is not shipped: it lasts one frame.
		public float normalizedTime { get { return state == null ? 0f : (Time.time - started) / Engine.Step; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			layers[layer < 0 ? 0 : layer] = new AnimatorStateInfo { state = stateName.Substring(stateName.LastIndexOf('.') + 1), started = Time.time - normalizedTime * Engine.Step };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			layers.TryGetValue(layerIndex, out AnimatorStateInfo info);
			return info;
		}

		public void SetInteger(string name, int value) { parameters[name] = value; }

		public void SetBool(string name, bool value) { parameters[name] = value; }

		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			public float duration { get; set; }
		}

		public MainModule main { get; } = new MainModule();
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop, playOnAwake = true;
		public float volume = 1f, spatialBlend, time;

		bool playing;

		// Clips are art that is not shipped: a one-shot ends at once, a loop plays on.
		public bool isPlaying { get { return playing && loop; } }

		public void Play() { playing = clip != null; }

		public void Stop() { playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class Texture : Object { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text, byte[] bytes)
		{
			this.text = text;
			this.bytes = bytes;
		}

		public string text { get; }

		public byte[] bytes { get; }
	}
}
