/*
 * Plays background music and sound effects through a single component that is found or created on
 * demand. Awake adds every AudioSource to its own GameObject: a looping timer source, a looping
 * ambient source, eight pooled effect sources, two silent BGM sources, one timed loop source and
 * two move sources. Music comes from instantiating a prefab that carries a SoundController, picked
 * either at random from listMainBGM or by name. Effects are looked up by id in
 * ConfigData.theSoundTable, loaded through ObjectLoader as "sfx" clips and cached in
 * EffectClipDic. The PlayerPrefs keys "BGM" and "SFX" gate playback, and SetBaseSoundEffect must
 * run before the move and dice methods because it fills their clips and mute flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLL_DataTables.Sound;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	public List<AudioSource> BGMSourcePool = new List<AudioSource>();
	[Range(0.0f, 1.0f)]
	public float BGMVolume;
	[Range(1.0f, 10.0f)]
	public float EffectDistance;
	[Range(0.0f, 1.0f)]
	public float EffectVolume;
	public Dictionary<string, AudioClip> EffectClipDic = new Dictionary<string, AudioClip>();
	public List<AudioClip> BGMClipList;
	[SerializeField]
	private AudioClip defaultBGMClip;
    private AudioSource currentSource;
    
	//fade
	public TweenVolume bgmFadeInTween;
	public TweenVolume bgmFadeOutTween;

	/// <summary>
	/// Returns the cached instance, else one found in the scene, else a new GameObject named
	/// "SoundManager" with this component; the Unity bool test also treats a destroyed instance as
	/// missing.
	/// </summary>
	public static SoundManager Instance {
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (SoundManager)) as SoundManager;
				if (!_instance)
				{
					var goInstance = new GameObject();
					goInstance.name = "SoundManager";
					_instance = goInstance.AddComponent(typeof (SoundManager)) as SoundManager;
				}
			}
			return _instance;
		}
	}
	
	int currentBGMIndex = 0;

	/// <summary>
	/// All sources are created here, so every Play method depends on Awake having run; effectCount
	/// fixes the effect pool at eight, and the loops below use it as their bound.
	/// </summary>
	void Awake() {
        effect_timer_source = gameObject.AddComponent<AudioSource>();
        effect_timer_source.clip = null;
        effect_timer_source.loop = true;

        effect_ambient_source = gameObject.AddComponent<AudioSource>();
        effect_ambient_source.clip = null;
        effect_ambient_source.loop = true;


        effectCount = 8;
        effect_source = new AudioSource[effectCount];
        for (int i = 0; i < effectCount; i++)
        {
            effect_source[i] = gameObject.AddComponent<AudioSource>();
        }

        // The two BGM sources start at volume 0 and never play on awake; a spatialBlend of 0.5
        // mixes 2D and 3D panning equally.
        for (int i = 0; i < 2; i++)
        {
            BGMSourcePool.Add(gameObject.AddComponent<AudioSource>());
        }
        foreach (AudioSource source in BGMSourcePool)
        {
            source.volume = 0f;
            source.playOnAwake = false;
            source.spatialBlend = 0.5f;
        }

        audioLoop = gameObject.AddComponent<AudioSource>();
        audioLoop.loop = true;

        moveCount = 2;
        move_source = new AudioSource[moveCount];
        for (int i = 0; i < moveCount; i++)
        {
            move_source[i] = gameObject.AddComponent<AudioSource>();
        }
    }

	public List<string> listMainBGM;
	public SoundController mainBGM;
    IEnumerator LoadBGM()
    {
        // listMainBGM must hold at least one resource path, because the index drawn from 0 up to
        // Count minus one is used directly.
        int index = UnityEngine.Random.Range(0, listMainBGM.Count);
        bool isLoop = true;

		string bgmFullName = listMainBGM[index];
		int parserIndex = bgmFullName.IndexOf("/");
		string bgmName = bgmFullName.Substring(parserIndex + 1, bgmFullName.Length - parserIndex - 1);
		GameObject mainBGMGO = null;

		if (mainBGMGO == null)
		{
			GameObject go = Resources.Load(listMainBGM[index],(typeof(GameObject))) as GameObject;			
			mainBGMGO = (GameObject)GameObject.Instantiate(go, Vector3.zero, Quaternion.identity);
		}

		// The instantiated prefab keeps playing through its SoundController until MainBGMOff
		// destroys it.
		mainBGM = mainBGMGO.GetComponent<SoundController>();
		mainBGM.PlayFadeIn();
		mainBGM.loop = isLoop;

        yield return null;
    }

    /// <summary>
    /// Any current music is only faded out, not destroyed, before the new prefab is created and
    /// becomes mainBGM.
    /// </summary>
    IEnumerator LoadBGMName(string _name)
    {

        if (mainBGM != null)
        {
            mainBGM.PlayFadeOut();
        }

        GameObject mainBGMGO = null;

        if (mainBGMGO == null)
        {
            // The prefab is looked up in the "bgm" group of ObjectLoader first, and Resources
            // under Sound/BGM is used only when that gives null.
            GameObject go = ObjectLoader.Instance.Load("bgm", _name) as GameObject;
            if (null == go)
            {
                go = Resources.Load(string.Format("Sound/BGM/{0}", _name), (typeof(GameObject))) as GameObject;
            }
            mainBGMGO = (GameObject)GameObject.Instantiate(go, Vector3.zero, Quaternion.identity);
        }

        mainBGM = mainBGMGO.GetComponent<SoundController>();
        mainBGM.PlayFadeIn();
        mainBGM.loop = true;

        yield return null;
    }

    /// <summary>
    /// Clearing mainBGM after the destroy lets a later MainBGMOn load new music instead of
    /// returning early.
    /// </summary>
    public void MainBGMOff()
    {
		if (mainBGM == null)
            return;

        mainBGM.Stop();
        GameObject.Destroy(mainBGM.gameObject);
        mainBGM = null;
    }

    public void MainBGMOn()
    {
        // Here a missing "BGM" key counts as off, while BGMOn_Name below treats a missing key as
        // on.
        if (PlayerPrefs.GetInt("BGM", 0) < 1)
            return;
        
        // Music that is still playing is left alone, so repeated calls do not stack prefabs.
        if (mainBGM != null && mainBGM.isPlaying())
        {
            return;
        }

        StartCoroutine(LoadBGM());
    }

    public void BGMOn_Name(string _name)
    {
        if (PlayerPrefs.GetInt("BGM", 1) < 1)
            return;

        StartCoroutine(LoadBGMName(_name));
    }

    AudioSource effect_timer_source;

    /// <summary>
    /// The id must exist in the sound table, because desc is used without a null check; the clip
    /// loops until PlayEffectTimer_Off.
    /// </summary>
    public void PlayEffectTimer_On(string _id)
    {
        if (PlayerPrefs.GetInt("SFX", 0) < 1)
            return;

        if (effect_timer_source == null)
            return;

        SoundDataDesc desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == _id);

        effect_timer_source.clip = ObjectLoader.Instance.Load("sfx", desc.filename1) as AudioClip;
        effect_timer_source.Play();
    }

    public void PlayEffectTimer_Off()
    {
        if (effect_timer_source == null)
            return;

        effect_timer_source.Stop();
    }

    int effectCount = 0;
    AudioSource[] effect_source;
    AudioSource effect_ambient_source;

    /// <summary>
    /// Uses the same lookup as the timer, with a separate looping source, so the ambient sound and
    /// the timer sound can play together.
    /// </summary>
    public void PlayEffectAmbient(string _id)
    {
        if (PlayerPrefs.GetInt("SFX", 0) < 1)
            return;

        SoundDataDesc desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == _id);

        effect_ambient_source.clip = ObjectLoader.Instance.Load("sfx", desc.filename1) as AudioClip;
        effect_ambient_source.Play();
    }

    public void PlayEffectAmbient_Off()
    {
        effect_ambient_source.Stop();
    }

    /// <summary>
    /// Stops the eight pooled effects and the timed loop source; the timer and ambient sources keep
    /// playing.
    /// </summary>
    public void SFXClear()
    {
        for (int i = 0; i < effectCount; i++)
        {
            effect_source[i].Stop();
        }

        audioLoop.Stop();
    }

    int moveCount = 0;
    AudioSource[] move_source;

    AudioClip clip_rolldice;
    AudioClip[] lsDiceNum;

    bool isMute;
    /// <summary>
    /// isMute is read from "SFX" only here, so the move and dice sounds follow a changed setting
    /// only after this runs again.
    /// </summary>
    public void SetBaseSoundEffect()
    {
        isMute = false;

        if (PlayerPrefs.GetInt("SFX", 1) < 1)
            isMute = true;

        AudioClip clip = null;

        clip_rolldice = null;
        lsDiceNum = new AudioClip[12];

        SoundDataDesc desc;
        desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == "EF_15");
        clip = ObjectLoader.Instance.Load("sfx", desc.filename1) as AudioClip;
        // Both move sources share one clip, so alternating between them lets a new step start
        // without cutting off the previous one.
        move_source[0].clip = clip;
        move_source[1].clip = clip;

        desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == "EF_12");
        clip_rolldice = ObjectLoader.Instance.Load("sfx", desc.filename1) as AudioClip;


        string sound_id = string.Empty;
        // Fills lsDiceNum[0] to [11] with EF_193 to EF_204; for example, i = 7 stores the clip of
        // EF_199 at index 6.
        for (int i = 1; i < 13; i++)
        {
            switch (i)
            {
                case 1: sound_id = "EF_193"; break;
                case 2: sound_id = "EF_194"; break;
                case 3: sound_id = "EF_195"; break;
                case 4: sound_id = "EF_196"; break;
                case 5: sound_id = "EF_197"; break;
                case 6: sound_id = "EF_198"; break;
                case 7: sound_id = "EF_199"; break;
                case 8: sound_id = "EF_200"; break;
                case 9: sound_id = "EF_201"; break;
                case 10: sound_id = "EF_202"; break;
                case 11: sound_id = "EF_203"; break;
                case 12: sound_id = "EF_204"; break;
            }

            // Find runs at once, so the lambda sees the sound_id of the current pass.
            desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == sound_id);
            lsDiceNum[i - 1] = ObjectLoader.Instance.Load("sfx", desc.filename1) as AudioClip;
        }
    }

    int step = 0; 

	public void PlayEffect_Move()
	{
        if (isMute)
            return;

        // step alternates 1, 0, 1, 0, so the first call plays move_source[1].
        step++;
        if (step > 1)
            step = 0;

        move_source[step].Play();
    }

    public void PlayEffect_RollDice()
    {
        if (isMute)
            return;

        // PlayClipAtPoint plays through a temporary source at the origin, so overlapping rolls do
        // not use the pooled sources.
        AudioSource.PlayClipAtPoint(clip_rolldice, Vector3.zero);
    }

    public void PlayEffect_DiceNum( int _num )
    {
        if (isMute)
            return;

        // Only 1 to 12 are accepted, matching the twelve entries filled by SetBaseSoundEffect.
        if (_num < 1)
            return;

        if (_num > 12)
            return;

        AudioSource.PlayClipAtPoint(lsDiceNum[_num-1], Vector3.zero);
    }


    public void PlayEffect_ID_Rand(string _id, bool _clear = false)
    {
    }

    public void PlayEffect_ID(string _id, bool _clear = false)
    {
        if (PlayerPrefs.GetInt("SFX", 1) < 1)
            return;

        if (string.IsNullOrEmpty(_id))
            return;

        SoundDataDesc desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == _id);

        if (desc == null)
            return;

        if (_clear )
        {
            for (int i = 0; i < effectCount; i++)
            {
                effect_source[i].Stop();
            }
        }

        string effectName = string.Empty;

        // A "-" marks a missing variant. With both variants present, filename3 is picked with
        // chance 1/3 (Range gives 0, 1 or 2), then filename2 with chance 2/3 × 1/2 = 1/3, and
        // filename1 takes the remaining 1/3.
        if (!desc.filename3.Equals("-"))
        {
            if (string.IsNullOrEmpty(effectName))
            {
                if (UnityEngine.Random.Range(0, 3) == 0)
                    effectName = desc.filename3;
            }
        }

        if (!desc.filename2.Equals("-"))
        {
            if (string.IsNullOrEmpty(effectName))
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                    effectName = desc.filename2;
            }
        }

        if (string.IsNullOrEmpty(effectName))
            effectName = desc.filename1;

        // overEffectIndex will hold a free source, and overEffect will hold the busy source that
        // is furthest into its clip.
        int overEffectIndex = -1;
        float overEefereceTime = -1f;
        int overEffect = -1;

		// A clip that fails to load is never cached, so the next call tries to load it again.
		if (!EffectClipDic.ContainsKey(effectName))
		{
            AudioClip acOriginal = ObjectLoader.Instance.Load("sfx", effectName) as AudioClip;

            if (acOriginal != null)
                EffectClipDic.Add(effectName, acOriginal);

            if (acOriginal == null)
				return;

			for (int i = 0; i < effectCount; i++)
			{
				if (!effect_source[i].isPlaying)
				{
					effect_source[i].clip = acOriginal;
					overEffectIndex = i;
					break;
				}
                else
                {
                    // Only busy sources are compared here; if no source is free, the one with the
                    // largest playback time becomes the one to replace.
                    if (overEefereceTime < effect_source[i].time)
                    {
                        overEefereceTime = effect_source[i].time;
                        overEffect = i;
                    }
                }
			}
		}
		else
		{
			for (int i = 0; i < effectCount; i++)
			{
				if (!effect_source[i].isPlaying)
				{
					if (null != EffectClipDic[effectName])
					{
                        effect_source[i].clip = EffectClipDic[effectName];
						overEffectIndex = i;
						break;
					}
				}
                else
                {
                    if (overEefereceTime < effect_source[i].time)
                    {
                        overEefereceTime = effect_source[i].time;
                        overEffect = i;
                    }
                }
			}
		}

		// When all eight sources are busy, the source furthest into its clip is given the new clip
		// and restarted.
		if (overEffectIndex == -1)
		{
			Debug.LogWarning("================= over sound index ===================== ");
			Debug.LogWarning(_id);
			Debug.LogWarning(effectName);
			Debug.LogWarning(overEffect);

            if (EffectClipDic.ContainsKey(effectName))
            {
                effect_source[overEffect].clip = EffectClipDic[effectName];
                effect_source[overEffect].Play();
            }

			return;
		}

		// Plays only a source that received a clip in the search loop above.
		if (null != effect_source[overEffectIndex].clip )
		{
			effect_source[overEffectIndex].Play();
		}
	}

	/// <summary>
	/// Plays one chosen variant on the single timed loop source for _time seconds; unlike the other
	/// overload, a missing "SFX" key counts as off here.
	/// </summary>
	public void PlayEffect_ID(string _id, float _time)
	{
        if (PlayerPrefs.GetInt("SFX", 0) < 1)
            return;

        if (string.IsNullOrEmpty(_id))
            return;

        SoundDataDesc desc = ConfigData.theSoundTable.sound_list.Find(p => p.sound_id == _id);

        if (desc == null)
            return;

        string effectName = string.Empty;

        if (!desc.filename3.Equals("-"))
        {
            if (string.IsNullOrEmpty(effectName))
            {
                if (UnityEngine.Random.Range(0, 3) == 0)
                    effectName = desc.filename3;
            }
        }

        if (!desc.filename2.Equals("-"))
        {
            if (string.IsNullOrEmpty(effectName))
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                    effectName = desc.filename2;
            }
        }

        if (string.IsNullOrEmpty(effectName))
            effectName = desc.filename1;

        AudioClip acOriginal = null;
		// On a miss, TryGetValue leaves acOriginal null, which leads to loading the clip below.
		EffectClipDic.TryGetValue(effectName, out acOriginal);

		if (null == acOriginal)
		{
            acOriginal = ObjectLoader.Instance.Load("sfx", effectName) as AudioClip;
            if (acOriginal != null)
                EffectClipDic.Add(effectName, acOriginal);
		}

		if (acOriginal == null)
			return;

		// The earlier coroutine is stopped first so its pending wait cannot stop the new clip
		// early.
		if (loopAudioRoutine != null)
			StopCoroutine(loopAudioRoutine);
		loopAudioRoutine = StartCoroutine(ProcessLoopAudio(acOriginal, _time));
	}

    AudioSource audioLoop;
    Coroutine loopAudioRoutine;

    /// <summary>
    /// audioLoop loops, so the clip repeats until the wait ends; for example, a 1 s clip with _time
    /// 2.5 plays about two and a half times.
    /// </summary>
    IEnumerator ProcessLoopAudio(AudioClip _clip, float _time)
    {
        audioLoop.Stop();
        audioLoop.clip = _clip;
        audioLoop.Play();

        yield return Util.GetWaitForSeconds(_time);

        audioLoop.Stop();
    }

	/// <summary>
	/// With two pooled sources, this returns the one that is not currentSource, or the first source
	/// when nothing is current.
	/// </summary>
	private AudioSource GetBGMFadeInSource()
	{
		if (currentSource == null)
		{
			return BGMSourcePool[0];
		}
        
        foreach (AudioSource source in BGMSourcePool)
        {
            if (currentSource != source)
            {
                return source;
            }
        }
        return BGMSourcePool[0];
	}

	/// <summary>
	/// Returns currentSource when it belongs to the pool, and null otherwise.
	/// </summary>
	private AudioSource GetBGMFadeOutSource()
	{
		foreach (AudioSource source in BGMSourcePool)
        {
			if (currentSource == source)
            {
                return source;
            }
        }
        return null;
	}

	/// <summary>
	/// Returns the first clip with a matching name; defaultBGMClip is returned when none matches or
	/// the list is empty.
	/// </summary>
	private AudioClip FindBGMClipInListByName(string name)
	{
        foreach (AudioClip item in BGMClipList)
        {
            if (item.name == name)
                return item;
        }
        return defaultBGMClip;
	}
}
