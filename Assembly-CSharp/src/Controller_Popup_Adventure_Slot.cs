/*
 * Shows one adventure (quest) row. SetSlot stores the task's category and indices and looks up its
 * title and description in the daily or record table. SetButton makes the reward button clickable
 * only for a cleared task whose reward has not been taken. A click sends this slot to the owning
 * page with SendMessage, and the page reads category, qidx, ridx, done and taked from it. SetSlot
 * must run before any click so that page is set.
 */
using DLL_Common.Adventure;
using DLL_DataTables.Adventure;
using UnityEngine;

/// <summary>
/// 모험(퀘스트) 한 칸: 제목과 설명, 보상 받기 버튼. 끝났고 안 받은 모험만 버튼이 켜진다.
/// </summary>
public class Controller_Popup_Adventure_Slot : MonoBehaviour
{
	public AdventureCategory category;
	public int qidx;
	public long ridx;
	public int done;
	public int taked;

	private PageController_Lobby_Popup_Adventure page;

	private void Awake()
	{
		Util.FindChildRecursive(gameObject, "Button_Reward").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickReward"));
	}

	// _next 는 받은 모험 자리에 다음 모험이 들어올 때
	public void SetSlot(PerformAdventureTaskCli _task, PageController_Lobby_Popup_Adventure _page, bool _next)
	{
		page = _page;
		category = _task.category;
		qidx = _task.curqidx;
		ridx = _task.ridx;

		// Daily tasks are looked up in DT_AdventureDaily and every other category in
		// DT_AdventureRecord, matching idx to curqidx. If nothing matches, the labels keep their
		// old text.
		AdventureCommon data = category == AdventureCategory.daily
			? (AdventureCommon)ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == qidx)
			: ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == qidx);
		if (data != null)
		{
			SetLabel("Label_Title", Util.GetCaption(data.descTitle));
			// descSub is a format string whose {0} takes times, e.g. "Win {0} games" with times 3
			// reads "Win 3 games".
			SetLabel("Label_Description", string.Format(Util.GetCaption(data.descSub), data.times));
		}

		SetButton(_task.done, _task.taked);
		if (_next)
			GetComponentInChildren<Animator>().Play("adventure_slot_next", 0, 0f);
	}

	public void SetButton(int _done, int _taked)
	{
		done = _done;
		taked = _taked;
		// Turning off the collider blocks clicks but leaves the button visible.
		Util.FindChildRecursive(gameObject, "Button_Reward").GetComponent<BoxCollider>().enabled = _done == (int)AdventureDone.clear && _taked == (int)AdventureTaked.none;
		// The complete mark shows only once the reward is taken.
		Util.FindChildRecursive(gameObject, "Sprite_Complete").SetActive(_taked == (int)AdventureTaked.taked);
	}

	private void SetLabel(string _name, string _text)
	{
		Util.FindChildRecursive(gameObject, _name).GetComponent<UILabel>().text = _text;
	}

	private void OnClickReward()
	{
		page.SendMessage("OnClickReward", this, SendMessageOptions.DontRequireReceiver);
	}
}
