using DLL_Common.Protocol.Lobby;
using UnityEngine;

/// <summary>
/// 리더보드 한 줄: 순위, 닉네임, 탭 점수. 누르면 그 선수의 프로필을 연다.
/// </summary>
public class LeaderboardUserController : MonoBehaviour
{
	public long ranking;

	private long uid;

	private void Awake()
	{
		GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickUser"));
	}

	// 현상금(BTPT)과 리그 탭은 현상금, 나머지 탭은 그 탭의 기록(detailpoint)
	public void SetNode(LeaderBoardRankNode _node, LeaderBoardTabType _tab)
	{
		uid = _node.uid;
		ranking = _node.ranking;
		int point = (_tab == LeaderBoardTabType.BTPT || _tab == LeaderBoardTabType.League) ? _node.btpt : _node.detailpoint;

		SetLabel("Label_Rank", _node.ranking.ToString());
		SetLabel("Label_ID", _node.nick);
		SetLabel("Label_Point", point.ToString("N0"));
	}

	private void SetLabel(string _name, string _text)
	{
		Util.FindChildRecursive(gameObject, _name).GetComponent<UILabel>().text = _text;
	}

	private void OnClickUser()
	{
		PageManager.Instance.OpenPageParam<long>("Popup_Profile", uid);
	}
}
