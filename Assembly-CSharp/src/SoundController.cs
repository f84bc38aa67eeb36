/*
 * Plays one AudioSource with volume fades. PlayFadeIn starts it silent and ramps to full volume
 * over one second. PlayFadeOut ramps from whatever the volume is now down to silence, then
 * destroys the whole object.
 */
using System.Collections;
using UnityEngine;

// BGM 프리팹: AudioSource 를 페이드 인/아웃으로 재생한다.
public class SoundController : MonoBehaviour
{
	private const float FADE_TIME = 1f;

	private AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
	}

	public bool loop
	{
		set { source.loop = value; }
	}

	public void PlayFadeIn()
	{
		source.volume = 0f;
		source.Play();
		StartCoroutine(Fade(1f, false));
	}

	public void PlayFadeOut()
	{
		// Stops a fade-in that is still running, so two coroutines never write the volume at once.
		StopAllCoroutines();
		StartCoroutine(Fade(0f, true));
	}

	public void Stop()
	{
		source.Stop();
	}

	public bool isPlaying()
	{
		return source.isPlaying;
	}

	IEnumerator Fade(float _to, bool _destroy)
	{
		float from = source.volume;
		for (float t = 0f; t < FADE_TIME; t += Time.deltaTime)
		{
			source.volume = from + (_to - from) * (t / FADE_TIME);
			yield return null;
		}
		source.volume = _to;

		if (_destroy)
			Destroy(gameObject);
	}
}
