// Stands in for Unity's built-in components (Animator, renderers, colliders, audio) and plain assets.
using System.Collections.Generic;
using System.Linq;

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
		static readonly List<(Animator animator, int layer, int frame)> ending = new List<(Animator, int, int)>();
		readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;

		static Animator() { Engine.Ticks += End; Engine.Cleared += ending.Clear; }

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			layer = layer < 0 ? 0 : layer;
			layers[layer] = new AnimatorStateInfo { state = stateName.Substring(stateName.LastIndexOf('.') + 1), started = Time.time - normalizedTime * Engine.Step };
			ending.RemoveAll(e => e.animator == this && e.layer == layer);
			ending.Add((this, layer, Time.frameCount));
		}

		// A clip ends the frame after its state starts: the events of Animation/<state>.anim ("Method" or "Method argument", a line each)
		// go to this GameObject, until a new Play on the layer cuts the clip. An event no component here takes goes to the nearest
		// parent that takes it, as the scene's relay scripts would hand it on.
		static void End()
		{
			foreach (var e in ending.Where(e => e.frame < Time.frameCount).ToList())
			{
				if (!ending.Remove(e)) continue;
				TextAsset clip = Resources.Load<TextAsset>("Animation/" + e.animator.layers[e.layer].state);
				if (clip == null) continue;
				foreach (string line in clip.text.Split('\n'))
				{
					if (ending.Any(x => x.animator == e.animator && x.layer == e.layer)) break;
					string[] ev = line.Trim().Split(new[] { ' ' }, 2);
					for (Transform t = e.animator.transform; ev[0].Length > 0 && t != null && !t.gameObject.Receive(ev[0], ev.Length > 1 ? ev[1] : null); t = t.parent) { }
				}
			}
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
			public float duration { get; }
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
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}
}
