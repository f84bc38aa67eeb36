/*
 * Shows the daily attendance board. The first fill creates one day item under the grid for each
 * attendance table entry of the given board; later fills reset those same items. Each payload
 * entry then marks its day as checked or taken. Notice_CheckAttendance plays today's marking with
 * sound, while Response_Attendance_GetList shows today as idle with the text already in place.
 * When passed the check animation's name, OnCompleteAnimPage starts the text animation from its
 * beginning.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_DataTables.Attendance;
using DLL_Common.Attendance;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_DailyReward : PageController 
{
	UIGrid grid;
	GameObject pre_daily;
	Animator anim;
	/// <summary>
	/// Kept across opens, so its items are built once and then reused.
	/// </summary>
	List<Controller_Popup_DailyReward_Daily> lsDailys = new List<Controller_Popup_DailyReward_Daily>();

	
	public PageController_Lobby_Popup_DailyReward()
	{

	}
	
	protected override void Awake()
	{
		base.Awake();	

		lsDailys.Clear();

		grid = Util.FindChildRecursive(this.gameObject, "Grid").GetComponent<UIGrid>();
		pre_daily = Resources.Load("LobbyItem/Popup_DailyReward_Daily") as GameObject;

		EventDelegate ev = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(this.gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(ev);


		anim = this.transform.GetChild (0).GetChild (0).GetComponent<Animator> ();
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// Resets the animator to the start of the idle state each time the popup opens.
		anim.Play ("lobby_daily_reward_idle", 0, 0f);
	}
	
	public override void Close()
	{
		base.Close ();
	}

	void SetPageData(string _result)
	{
	}

	void SetPageData(Notice_CheckAttendance _notice)
	{
		SoundManager.Instance.PlayEffect_ID ("EF_96",false);

		SetIDailyItem (_notice.board_idx);

		foreach (AttendanceInfo info in _notice.list) 
		{
			// Entries whose day has no item are skipped.
			Controller_Popup_DailyReward_Daily t_daily = lsDailys.Find (p => p.day == info.day);
			if (t_daily == null)
				continue;
			
			t_daily.SetComplete (info.check,info.take);
		}

		SetToday (_notice.day);
	}

	void SetPageData(Response_Attendance_GetList _notice)
	{
		SoundManager.Instance.PlayEffect_ID ("EF_96",false);

		SetIDailyItem (_notice.board_idx);

		foreach (AttendanceInfo info in _notice.list) 
		{
			Controller_Popup_DailyReward_Daily t_daily = lsDailys.Find (p => p.day == info.day);
			if (t_daily == null)
				continue;

			t_daily.SetComplete (info.check,info.take);
		}

		SetToday_Idle (_notice.day);

		// Normalized time 1 starts the clip at its end, so the text appears without playing
		// through.
		anim.Play ("lobby_daily_reward_text_appear", 0, 1f);
	}

	void SetPageData()
	{
	}

	void SetIDailyItem(int _boardidx)
	{
		// Once items exist, the board index is not read: the items keep the board they were first
		// built for and only get Init.
		if (lsDailys.Count > 0)
		{
			foreach(Controller_Popup_DailyReward_Daily dailyControll in lsDailys)
			{
				dailyControll.Init();
			}
		}
		else
		{
			List<AttendanceDesc> list = ConfigData.theAttendanceTable.attendance_list.FindAll (p => p.board_idx == _boardidx);
			foreach (AttendanceDesc desc in list) 
			{
				GameObject daily = MonoBehaviour.Instantiate(pre_daily);
				Util.AttachTransform(daily, grid.transform);
				
				Controller_Popup_DailyReward_Daily dailyController = daily.GetComponent<Controller_Popup_DailyReward_Daily>();
				dailyController.SetDailyItem(desc);
				
				lsDailys.Add(dailyController);
			}
		}
		
		// Lays out the grid again after items are added or reset.
		grid.Reposition();
	}

	void SetToday(int _today)
	{
		Controller_Popup_DailyReward_Daily t_daily = lsDailys.Find (p => p.day == _today);

		if (t_daily != null)
		{
			SoundManager.Instance.PlayEffect_ID ("EF_97",false);
			t_daily.SetToday();
		}
	}

	void SetToday_Idle(int _today)
	{
		Controller_Popup_DailyReward_Daily t_daily = lsDailys.Find (p => p.day == _today);
		
		if (t_daily != null)
		{
			t_daily.SetTodayIdle();
		}
	}

	public override void PageRefresh(string _name)
	{
	}

	void OnClickFreeAD()
	{
	}

	void OnClickClose() 
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
	}


	void OnCompleteAnimPage(string _anim_name)
	{
		if ("lobby_daily_reward_check" == _anim_name) 
		{
			anim.Play	("lobby_daily_reward_text_appear", 0, 0f);
		}
	}
}
