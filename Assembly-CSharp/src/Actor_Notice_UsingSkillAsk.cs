/*
 * For the local user with a usable skill, it shows the skill time and opens the skill popup with
 * the timeout in seconds, completing when the popup calls back. Without a usable skill it
 * completes at once. For the opponent it only sets the emotion and does not call
 * CompleteNotification.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_UsingSkillAsk : Actor
{
	private Notice_UsingSkillAsk notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_UsingSkillAsk;
		PlayActor();
	}

	protected override void PlayActor()
	{
		if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			if (false == GameGUIManager.Instance.buttonManager.CanAbleSkill())
			{
				CompleteMainNoti();
				return;
			}

			GameGUIManager.Instance.ShowSkillTime();
			PageManager.Instance.OpenPageParamDele<int>("popup_use_skill", notice.timeoutsec, CompleteMainNoti, null);
		}
		else
		{
			GameGUIManager.Instance.SetEmotionSelect_Other();
		}
	}

	void CompleteMainNoti()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}
