/*
 * Shows one day on the attendance board. SetDailyItem writes the day and reward amount and resets
 * both marks. SetComplete toggles the check and taken marks, and SetToday or SetTodayIdle play the
 * today highlight from its start or jump straight to its end.
 */
using DLL_Common.Enums;
using DLL_DataTables.Attendance;
using UnityEngine;

/// <summary>
/// 출석판 하루 칸: 날짜와 보상 수, 출석(체크)과 받음 표시, 오늘 칸 강조.
/// </summary>
public class Controller_Popup_DailyReward_Daily : MonoBehaviour
{
	public int day;

	public void SetDailyItem(AttendanceDesc _desc)
	{
		day = _desc.day;
		// 카드/상자는 v2 가 개수, 재화는 v1 이 양
		int count = (_desc.reward_type == RewardType.Reward_FC_Gold || _desc.reward_type == RewardType.Reward_FC_Gem) ? _desc.reward_v1 : _desc.reward_v2;
		Util.FindChildRecursive(gameObject, "Label_Day").GetComponent<UILabel>().text = _desc.day.ToString();
		// N0 adds group separators, e.g. 1500 shows "1,500".
		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = count.ToString("N0");
		Init();
	}

	public void Init()
	{
		SetComplete(false, false);
		// Plays the plain state from its first frame, clearing any today highlight left from
		// before.
		GetComponentInChildren<Animator>().Play("daily_idle", 0, 0f);
	}

	public void SetComplete(bool _check, bool _take)
	{
		Util.FindChildRecursive(gameObject, "Sprite_Check").SetActive(_check);
		Util.FindChildRecursive(gameObject, "Sprite_Take").SetActive(_take);
	}

	public void SetToday()
	{
		GetComponentInChildren<Animator>().Play("daily_today_check", 0, 0f);
	}

	public void SetTodayIdle()
	{
		// Normalized time 1 jumps to the last frame, so the highlight appears without playing its
		// motion.
		GetComponentInChildren<Animator>().Play("daily_today_check", 0, 1f);
	}
}
