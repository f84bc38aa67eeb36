using UnityEngine;
using DLL_DataTables;
using DLL_Common.Protocol.GameRoom;

public class Actor_Notice_WarpAsk : Actor
{
	private Notice_WarpAsk notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_WarpAsk;
		PlayActor();
	}

	protected virtual void PlayActor()
	{
		if (ActorManager.Instance.IsActiveActor("Notice_UsingSkill") == true)
		{
			// 워프 스킬 쓸 때는 해당 함수 x 
			// 워프 스킬 사용하고 끝났을 때 이전 액터까지 지연 진행으로 해줌
			return;
		}

		TileManager.Instance.SetDicePreview_Off();
		InGameManager.Instance.TileFreeMoveChoice(notice, ClickFreeMoveDestTile);
	}

	// 워프 스킬 사용 시점 지정 함수
	void UsingSkill_Warp()
	{
		TileManager.Instance.SetDicePreview_Off();
		InGameManager.Instance.TileFreeMoveChoice(notice, ClickFreeMoveDestTile);
	}

	void ClickFreeMoveDestTile(int _destTile)
	{
		InGameManager.Instance.ClickFreeMoveDestTile(_destTile);
	}

	void CompleteMainNotice()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}
