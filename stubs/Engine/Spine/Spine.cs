// Stands in for Spine's runtime (Spine, Spine.Unity): a skeleton whose data (art, not shipped) holds no animations.
using System;

namespace Spine
{
	public class Animation { }

	public class SkeletonData
	{
		/// <summary>
		/// Always null here; Spine's returns the animation of that name when the skeleton data
		/// holds one.
		/// </summary>
		public Animation FindAnimation(string animationName) { return null; }
	}

	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; } = new SkeletonData();
	}

	public class EventData
	{
		public string Name { get; }
	}

	public class Event
	{
		public EventData Data { get; }
	}

	public class TrackEntry
	{
		public float time;
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		public AnimationStateData Data { get; } = new AnimationStateData();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return new TrackEntry(); }
	}
}

namespace Spine.Unity
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : Attribute { }

	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public AnimationState state = new AnimationState();
	}
}
