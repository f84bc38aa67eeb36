/*
 * Starts the in-game sequence with this notice and reports completion from its callback. Tutorial
 * steps 1 and 2 set the matching roll tutorial; any other step sets none.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;

public class Actor_Notice_StartGame : Actor
{
	private Notice_StartGame notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_StartGame;
		PlayActor();
	}

	protected override void PlayActor()
	{
		InGameManager.Instance.IngameStart(notice, CompleteMainNoti);

		/* Tutorial */
		if (notice.tuto_step == 1)
		{
			GameGUIManager.Instance.roll.SetTutorial1();
        }

		if (notice.tuto_step == 2)
		{
			GameGUIManager.Instance.roll.SetTutorial2();
		}
	}

	void CompleteMainNoti()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}
