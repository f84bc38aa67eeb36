// Stands in for Unity's built-in components (Animator, renderers, colliders, audio) and plain assets.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		internal float started, length;

		public bool IsName(string name) { return state != null && (name == state || name.EndsWith("." + state)); }

		// A state's clip is art that is not shipped: it lasts its clip file's length, else one frame.
		public float normalizedTime { get { return state == null ? 0f : (Time.time - started) / length; } }
	}

	public class Animator : Behaviour
	{
		static readonly List<(Animator animator, int layer, int frame, float due)> ending = new List<(Animator, int, int, float)>();
		readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;

		static Animator() { Engine.Ticks += End; Engine.Cleared += ending.Clear; }

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			layer = layer < 0 ? 0 : layer;
			string state = stateName.Substring(stateName.LastIndexOf('.') + 1);
			string length = Clip(state)?.text.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("length "));
			float seconds = length == null ? Engine.Step : float.Parse(length.Substring(7), CultureInfo.InvariantCulture);
			layers[layer] = new AnimatorStateInfo { state = state, length = seconds, started = Time.time - normalizedTime * seconds };
			ending.RemoveAll(e => e.animator == this && e.layer == layer);
			ending.Add((this, layer, Time.frameCount, length == null ? 0f : Time.time + seconds * (1f - normalizedTime)));
		}

		// Animation/<object>/<clip>.anim is this object's own clip of that name, where another controller has one by the same name.
		TextAsset Clip(string state) { return Resources.Load<TextAsset>("Animation/" + gameObject.name + "/" + state) ?? Resources.Load<TextAsset>("Animation/" + state); }

		// A clip ends the frame after its state starts, or once it has played its file's `length SECONDS`: the events of
		// Animation/<state>.anim ("Method" or "Method argument", a line each) go to this GameObject, until a new Play on the layer
		// cuts the clip. An event no component here takes goes to the nearest parent that takes it, as the scene's relay
		// scripts would hand it on.
		static void End()
		{
			foreach (var e in ending.Where(e => e.frame < Time.frameCount && Time.time >= e.due).ToList())
			{
				if (!ending.Remove(e)) continue;
				TextAsset clip = e.animator.Clip(e.animator.layers[e.layer].state);
				if (clip == null) continue;
				foreach (string line in clip.text.Split('\n'))
				{
					if (ending.Any(x => x.animator == e.animator && x.layer == e.layer)) break;
					string[] ev = line.Trim().Split(new[] { ' ' }, 2);
					if (ev[0].Length > 0 && ev[0] != "length") e.animator.gameObject.Relay(ev[0], ev.Length > 1 ? ev[1] : null);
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
