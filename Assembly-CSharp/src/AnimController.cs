/*
 * Plays Spine animations on a child SkeletonAnimation. A base animation runs on track 0, and
 * one-off animations run on track 1. When any track other than 0 completes, OnComplete puts the
 * base animation back on track 0 and fires a one-shot completion callback. An optional coroutine
 * plays "select" at random intervals. sortOrder is pushed to the skeleton's MeshRenderer in
 * OnEnable and in InitAnim.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class AnimController : MonoBehaviour
{
	[SpineAnimation]
	public string baseAnim;
	public bool baseLoop;
	public int sortOrder;

	private Animator animator;
	public SkeletonAnimation skeletonAnim;
	private MeshRenderer spine_renderer;

	/// <summary>
	/// Last entry returned by SetAnimation on either track; PlayAnimation without a callback
	/// rewinds this entry before replacing it.
	/// </summary>
	private Spine.TrackEntry current_entry;

	public bool isRandomPlayer = false;

	/// <summary>
	/// One-shot callback set by the callback overload of PlayAnimation; OnComplete calls it once
	/// and then clears it.
	/// </summary>
	private DeleGenericNoParam deleComplete = null;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();
		skeletonAnim = GetComponentInChildren<SkeletonAnimation>();
		spine_renderer = skeletonAnim.gameObject.GetComponent<MeshRenderer>();
	}

	void Start()
	{
		// With no base animation, Start returns before OnComplete is subscribed. This is the only
		// place it is subscribed, so later track-1 animations then get no fallback and no
		// callback.
		if (null == baseAnim) return;
		if (baseAnim.Equals(string.Empty)) return;

		current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
		skeletonAnim.state.Complete += OnComplete;

		if (isRandomPlayer)
		{
			StopAllCoroutines();
			StartCoroutine("RandomPlayTest");
		}

		deleComplete = null;
	}

	void OnEnable()
	{
		// Runs after Awake, so spine_renderer is already cached; sortOrder is reapplied each time
		// the object is re-enabled.
		spine_renderer.sortingOrder = sortOrder;
	}

	public void InitAnim(string _baseAnim, bool _baseLoop, int _sortOrder, bool _isRandomPlayer = false)
	{
		// If Awake has not run yet (for example the object is inactive), the component lookups are
		// done here first.
		if (null == skeletonAnim)
		{
			Awake();
		}

		baseAnim = _baseAnim;
		baseLoop = _baseLoop;
		sortOrder = _sortOrder;
		isRandomPlayer = _isRandomPlayer;

		current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
		spine_renderer.sortingOrder = sortOrder;

		if (isRandomPlayer)
		{
			StopAllCoroutines();
			StartCoroutine("RandomPlayTest");
		}
	}

	public void PlayAnimation(string _name, bool _isLoop = false)
	{
		if (null == skeletonAnim) return;
		if (null == skeletonAnim.state.Data.SkeletonData.FindAnimation(_name)) return;

		// Rewinds the previous entry to time 0 before track 1 takes over; when that entry is the
		// track-0 base animation, it restarts from its first frame underneath.
		if (null != current_entry) current_entry.time = 0;
		current_entry = skeletonAnim.state.SetAnimation(1, _name, _isLoop);

	}

	public void PlayAnimation(string _name, DeleGenericNoParam _deleComplete, bool _isLoop = false)
	{
		if (null == skeletonAnim) return;
		if (null == skeletonAnim.state.Data.SkeletonData.FindAnimation(_name)) return;

		// Only the latest callback is kept; calling again before completion replaces the earlier
		// one.
		deleComplete = _deleComplete;
		current_entry = skeletonAnim.state.SetAnimation(1, _name, _isLoop);
	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
	}

	private void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Track 0 holds the base animation, so only completions on other tracks return to it. A
		// looping track-1 animation completes at the end of each loop, so this runs each time.
		if (0 != trackIndex)
		{
			current_entry = skeletonAnim.state.SetAnimation(0, baseAnim, baseLoop);
			current_entry.time = 0;
		}

		// Cleared after the call so the callback runs once, even if track 1 completes again.
		if (null != deleComplete && 0 != trackIndex)
		{
			deleComplete();
			deleComplete = null;
		}
	}

	void OnEnd(Spine.AnimationState state, int trackIndex)
	{
	}

	private IEnumerator RandomPlayTest()
	{
		while (true)
		{
			// Float Random.Range includes both ends, so each wait is 8 to 16 seconds. For example,
			// a wait of 11.3 s is followed by "select" on track 1, repeating until
			// StopAllCoroutines.
			float wait_time = UnityEngine.Random.Range(8f, 16f);

			yield return new WaitForSeconds(wait_time);
			PlayAnimation("select");
		}
	}
}
