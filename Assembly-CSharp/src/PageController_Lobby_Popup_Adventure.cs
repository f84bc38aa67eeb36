/*
 * Shows the player's adventure tasks in a daily tab and a record tab, building one slot per task
 * from the shared user data list and letting a slot claim its reward. Opening resets to the daily
 * tab and asks the server for the list, and GetAdventureList refreshes the "new" badges and builds
 * the current tab. Claiming sends a request, drops the task from the local list and disables the
 * slot. The reward response opens follow-up popups and the gacha popup, then refills the claimed
 * slot with the next task. Switching tabs or closing destroys every slot first, so only one tab's
 * slots exist at a time.
 */
using DLL_Common.Adventure;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageController_Lobby_Popup_Adventure : PageController
{
    enum TAB
    {
        none,
        record,
        daily,
    }

    private GameObject goTop;
    private GameObject goList_daily;
    private GameObject goList_record;

    private UIToggle toggle1;
    private UIToggle toggle2;

    private UIScrollView sv_daily;
    private UIGrid grid_daily;

    private UIScrollView sv_record;
    private UIGrid grid_record;

    // Ľ˝´ńľË ±âÄ§ĆÇ ÇĄ˝Ă¸¦ Ŕ§ÇŘ ~
    private GameObject goSignalDaily;
    private GameObject goSignalRecord;

    private GameObject goEmpty;

    /// <summary>
    /// Tab now shown. The click handlers compare against it so pressing the same tab does nothing,
    /// and GetAdventureList uses it to pick which list to build.
    /// </summary>
    TAB tab;

    GameObject pre_slot;

    /// <summary>
    /// Parent for daily tasks whose slot is AdventureSlot.Last, which keeps them apart from the
    /// grid_daily children that SortAdventure orders.
    /// </summary>
    Transform trDummyLast;
    /// <summary>
    /// Slot whose reward was claimed last. AddNextAdventure reuses it to show the next task, so
    /// OnClickReward must set it before the reward response is handled.
    /// </summary>
    Controller_Popup_Adventure_Slot rewardSlot;

    protected override void Awake()
    {
        base.Awake();

        // Prefab cloned once per task in SetDaily and SetRecord.
        pre_slot = Resources.Load("LobbyItem/Popup_Adventure_Slot") as GameObject;

        EventDelegate ed = null;

        // EventDelegate binds by method name, so renaming OnClickClose, OnClickDaily or
        // OnClickRecord breaks these buttons.
        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(this.gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(ed);

        goTop = Util.FindChildRecursive(this.gameObject, "Container_Top");
        goList_daily = Util.FindChildRecursive(this.gameObject, "Container_List0");
        goList_record = Util.FindChildRecursive(this.gameObject, "Container_List1");

        ed = new EventDelegate(this, "OnClickDaily");
        Util.FindChildRecursive(goTop, "Toggle_0").GetComponent<UIButton>().onClick.Add(ed);
        ed = new EventDelegate(this, "OnClickRecord");
        Util.FindChildRecursive(goTop, "Toggle_1").GetComponent<UIButton>().onClick.Add(ed);

        toggle1 = Util.FindChildRecursive(goTop, "Toggle_0").GetComponent<UIToggle>();
        toggle2 = Util.FindChildRecursive(goTop, "Toggle_1").GetComponent<UIToggle>();

        goSignalDaily = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Toggle_0"), "Sprite_new");
        goSignalRecord = Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Toggle_1"), "Sprite_new");

        sv_daily = goList_daily.GetComponentInChildren<UIScrollView>();
        grid_daily = Util.FindChildRecursive(goList_daily, "Grid").GetComponent<UIGrid>();

        sv_record = goList_record.GetComponentInChildren<UIScrollView>();
        grid_record = Util.FindChildRecursive(goList_record, "Grid").GetComponent<UIGrid>();

        goEmpty = Util.FindChildRecursive(this.gameObject, "Adventure_Empty");

        trDummyLast = Util.FindChildRecursive(goList_daily, "Dummy_Last").transform;

        // Both grids order their children with SortAdventure whenever they reposition.
        grid_daily.sorting = UIGrid.Sorting.Custom;
        grid_daily.onCustomSort = SortAdventure;
        grid_daily.repositionNow = true;

        grid_record.sorting = UIGrid.Sorting.Custom;
        grid_record.onCustomSort = SortAdventure;
        grid_record.repositionNow = true;
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;

        // Badges start hidden until SetSIgnal recomputes them from the adventure list.
        goSignalDaily.SetActive(false);
        goSignalRecord.SetActive(false);

        // InitDaily only switches to the daily tab and builds no slots; GetAdventureList or a tab
        // click builds them.
        InitDaily();

        WebSocketStateLobby.Instance.Request_Adventure_GetList();
    }

    public override void Close()
    {
        base.Close();

        // Destroys all slots and puts the toggles back on the daily tab, so the next open starts
        // from an empty daily view.
        RemoveGridItem();

        toggle1.Set(true, true);
        toggle2.Set(false, true);
    }

    void SetPageData(string _result)
    {

    }

    public override void PageRefresh(string _name)
    {
    }

    void GetAdventureList()
    {
        // Badges are refreshed for both categories, but only the current tab's slots are built.
        SetSIgnal();

        switch (tab)
        {
            case TAB.daily:
                SetDaily();
                break;
            case TAB.record:
                SetRecord();
                break;
        }
    }

    /// <summary>
    /// Shows a tab's badge when at least one task of that category is cleared but its reward is not
    /// yet taken. For example, one daily task with done clear and taked none lights the daily badge
    /// even if every record task is claimed.
    /// </summary>
    void SetSIgnal()
    {
        List<PerformAdventureTaskCli> list_daily = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(
                       p => p.category == AdventureCategory.daily);

        bool isSignalDaily = false;
        foreach (PerformAdventureTaskCli task in list_daily)
        {
            if (task.done == (int)AdventureDone.clear && task.taked == (int)AdventureTaked.none)
            {
                isSignalDaily = true;
            }
        }

        if (isSignalDaily == true)
        {
            goSignalDaily.SetActive(true);
        }
        else
        {
            goSignalDaily.SetActive(false);
        }

        List<PerformAdventureTaskCli> list_record = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(
                       p => p.category == AdventureCategory.record);

        bool isSignalRecord = false;
        foreach (PerformAdventureTaskCli task in list_record)
        {
            if (task.done == (int)AdventureDone.clear && task.taked == (int)AdventureTaked.none)
            {
                isSignalRecord = true;
            }
        }

        if (isSignalRecord == true)
        {
            goSignalRecord.SetActive(true);
        }
        else
        {
            goSignalRecord.SetActive(false);
        }

        // ¸đµÎ ż©şÎ°ˇ false¸é ·Îşń Á¤ş¸żˇ ¸đČŁ·Î false ˛ô±â.
        if (isSignalRecord == false && isSignalDaily == false)
        {
            LobbyGUIManager.Instance.UpdateAdventure_Dot(0);
        }
    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    void InitDaily()
    {
        tab = TAB.daily;

        // Turning both toggles off and then turning on the chosen one leaves exactly one toggle
        // on, whatever state they were in.
        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_record.SetActive(false);

        toggle1.Set(true, true);
        goList_daily.SetActive(true);
    }

    void OnClickRecord()
    {
        // Pressing the tab already shown returns early, so its slots are not destroyed and
        // rebuilt.
        if (tab == TAB.record)
        {
            return;
        }

        // Slots of every container are destroyed before the tab changes, so the hidden tab keeps
        // none.
        RemoveGridItem();

        tab = TAB.record;

        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_daily.SetActive(false);

        toggle2.Set(true, true);
        goList_record.SetActive(true);

        SetRecord();
    }

    void OnClickDaily()
    {
        if (tab == TAB.daily)
        {
            return;
        }

        RemoveGridItem();

        tab = TAB.daily;

        toggle1.Set(false, true);
        toggle2.Set(false, true);

        goList_record.SetActive(false);

        toggle1.Set(true, true);
        goList_daily.SetActive(true);

        // Rebuilds straight from the local list without a new server request.
        SetDaily();
    }

    void SetDaily()
    {
        // ÇĘ¸éŔ» ż­ ¶§ if(MonoSingleton<MyUserData>.instance.srvAdventure == nullŔĚ¸é ż©±â·Î żČ. ÇĘ¸é ż­ ¶§ °ˇ´ÉĽş ´şŔ¸»Ó.
        if (MonoSingleton<MyUserData>.instance.srvAdventure == null)
        {
            // Returning here leaves goEmpty and the grid as they were.
            return;
        }

        List<PerformAdventureTaskCli> list_daily = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(
                       p => p.category == AdventureCategory.daily);

        // goEmpty is shared by both tabs, so each build sets it from its own count.
        if (list_daily.Count > 0)
        {
            goEmpty.SetActive(false);
        }
        else
        {
            goEmpty.SetActive(true);
        }

        foreach (PerformAdventureTaskCli task in list_daily)
        {
            Controller_Popup_Adventure_Slot slot =
                        (GameObject.Instantiate(pre_slot) as GameObject).GetComponent<Controller_Popup_Adventure_Slot>();

            // Last tasks go under trDummyLast instead of the grid, so SortAdventure never orders
            // them.
            if (task.slot == (int)AdventureSlot.Last)
            {
                Util.AttachTransform(slot.gameObject, trDummyLast);
            }
            else
            {
                Util.AttachTransform(slot.gameObject, grid_daily.transform);
            }

            slot.SetSlot(task, this, false);
        }

        // Reposition applies SortAdventure to the grid children, and ResetPosition then moves the
        // scroll view back to its start.
        grid_daily.Reposition();
        sv_daily.ResetPosition();
    }

    void SetRecord()
    {
        // ÇĘ¸éŔ» ż­ ¶§ if(MonoSingleton<MyUserData>.instance.srvAdventure == nullŔĚ¸é ż©±â·Î żČ. ÇĘ¸é ż­ ¶§ °ˇ´ÉĽş ´şŔ¸»Ó.
        if (MonoSingleton<MyUserData>.instance.srvAdventure == null)
        {
            return;
        }

        List<PerformAdventureTaskCli> list_record = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.FindAll(
                       p => p.category == AdventureCategory.record);

        if (list_record.Count > 0)
        {
            goEmpty.SetActive(false);
        }
        else
        {
            goEmpty.SetActive(true);
        }

        foreach (PerformAdventureTaskCli task in list_record)
        {
            Controller_Popup_Adventure_Slot slot =
                        (GameObject.Instantiate(pre_slot) as GameObject).GetComponent<Controller_Popup_Adventure_Slot>();

            // Record tasks have no Last case, so every slot joins grid_record.
            Util.AttachTransform(slot.gameObject, grid_record.transform);

            slot.SetSlot(task, this, false);
        }

        grid_record.Reposition();
        sv_record.ResetPosition();
    }

    /// <summary>
    /// Clears the Last holder and both grids whatever the tab is. Children are walked from the end
    /// so each index stays valid as a child is detached.
    /// </summary>
    void RemoveGridItem()
    {
        rewardSlot = null;

        int gridChildCount = trDummyLast.childCount;
        if (gridChildCount > 0)
        {
            for (int i = gridChildCount; i > 0; i--)
            {
                Transform child = trDummyLast.GetChild(i - 1);
                // Detaching first matters because Destroy only takes effect at the end of the
                // frame. Without it, a Reposition in the same frame would still lay out the dying
                // slots.
                child.parent = null;
                GameObject.Destroy(child.gameObject);
            }
        }

        gridChildCount = grid_daily.transform.childCount;
        if (gridChildCount > 0)
        {
            for (int i = gridChildCount; i > 0; i--)
            {
                Transform child = grid_daily.transform.GetChild(i - 1);
                child.parent = null;
                GameObject.Destroy(child.gameObject);
            }
        }

        gridChildCount = grid_record.transform.childCount;
        if (gridChildCount > 0)
        {
            for (int i = gridChildCount; i > 0; i--)
            {
                Transform child = grid_record.transform.GetChild(i - 1);
                child.parent = null;
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Receives the pressed slot. The request goes out first, then the task is removed locally by
    /// ridx without waiting for the reply, and the slot is kept in rewardSlot for AddNextAdventure.
    /// </summary>
    void OnClickReward(Controller_Popup_Adventure_Slot _slot)
    {
        rewardSlot = null;
        rewardSlot = _slot;

        WebSocketStateLobby.Instance.Request_Adventure_TakeReward(_slot.category, _slot.qidx, _slot.ridx);

        // Both branches remove the same way: the first task whose ridx matches, or nothing if none
        // matches.
        if (_slot.category == AdventureCategory.record)
        {
            PerformAdventureTaskCli target = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Find(p => p.ridx == _slot.ridx);
            if (target != null)
            {
                MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Remove(target);
            }
        }

        if (_slot.category == AdventureCategory.daily)
        {
            PerformAdventureTaskCli target = MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Find(p => p.ridx == _slot.ridx);
            if (target != null)
            {
                MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Remove(target);
            }
        }

        _slot.SetButton(0, 0); // ČÄ¸í ±âÄ§ ľČ ż­ľîÁú ¶§±îÁö disabled. ł»şÎŔűŔ¸·Î żˇł¶ł» Ăł¸®ÇŘ µÎ°í µĄŔĚĹÍ´Â żˇłÄ ĂëĽŇµÉ ¶§±îÁö.
    }

    /// <summary>
    /// Each task in poup_list opens its own popup by category: the guide for record tasks and today
    /// for daily tasks. Then the gacha popup opens and gets the whole response through SendMessage,
    /// which does nothing if it has no SetPageData receiver.
    /// </summary>
    void Handle_Response_Adventure_TakeReward(Response_Adventure_TakeReward _res)
    {
        foreach (PerformAdventureTaskCli task in _res.poup_list) // ±âÁ¸żˇ żˇłÄ°ˇ żĎ·áµÇľú°í ŔÔĽö°ˇ ŔĎ¶§´Â ŔĚŔüżˇ żˇłÄµµ ŔÖ´Ů.
        {
            if (task.category == AdventureCategory.record)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Guide", task);
            }

            if (task.category == AdventureCategory.daily)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Today", task);
            }
        }

        PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
        PageManager.Instance.GetPageGameObject("Popup_Gacha").SendMessage("SetPageData", _res, SendMessageOptions.DontRequireReceiver);

        // Badges are recomputed after OnClickReward has already removed the claimed task.
        SetSIgnal();

        // A null next_adventure leaves the claimed slot disabled.
        if (_res.next_adventure == null)
        {
            return;
        }

        AddNextAdventure(_res.next_adventure);
    }

    void AddNextAdventure(PerformAdventureTaskCli _task)
    {
        // A task already in the list is neither added again nor shown in rewardSlot.
        if (MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Contains(_task) == false)
        {
            MonoSingleton<MyUserData>.instance.srvAdventure.adventure_list.Add(_task); // ÇöŔç żˇłÄ ľĆŔĚĹŰŔ» ¸®˝şĆ®żˇĽ­ Ăß°ˇ.

            if (rewardSlot != null)
            {
                rewardSlot.SetSlot(_task, this, true); // ČÄ¸í ±âÄ§ ľČ ż­ľîÁú ¶§±îÁö disabled. ł»şÎŔűŔ¸·Î ´ŮŔ˝˝˝·Ô Ăł¸®ÇŘµÎ°í µĄŔĚĹÍ´Â Ăß°ˇµÉ ¶§±îÁö.
            }
        }
    }

    /// <summary>
    /// Ranks each slot by done plus taked, remapped so that 1 becomes 1, 0 becomes 2 and 2 becomes
    /// 3, then breaks ties by ascending qidx. For example, slot a with sum 0 ranks 2 and slot b
    /// with sum 1 ranks 1, so b comes first. Two equal ranks with qidx 7 and 3 put qidx 3 first. A
    /// sum of 3 stays 3 and ties with a sum of 2.
    /// </summary>
    int SortAdventure(Transform a, Transform b)
    {
        // categoryˇçĽřĽ­ -> done(rating(false=2 true=1 take=3))ˇçĽřĽ­ -> qidxˇçĽřĽ­
        int aValue = a.GetComponent<Controller_Popup_Adventure_Slot>().done +
                     a.GetComponent<Controller_Popup_Adventure_Slot>().taked;

        int bValue = b.GetComponent<Controller_Popup_Adventure_Slot>().done +
                     b.GetComponent<Controller_Popup_Adventure_Slot>().taked;

        if (aValue == 0)
        {
            aValue = 2;
        }
        else if (aValue == 1)
        {
            aValue = 1;
        }
        else if (aValue == 2)
        {
            aValue = 3;
        }

        if (bValue == 0)
        {
            bValue = 2;
        }
        else if (bValue == 1)
        {
            bValue = 1;
        }
        else if (bValue == 2)
        {
            bValue = 3;
        }

        if (aValue > bValue)
        {
            return 1;
        }
        else if (aValue < bValue)
        {
            return -1;
        }
        else
        {
            if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx == 
                b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
            {
                return 0;
            }
            else if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx >
                     b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
            {
                return 1;
            }
            else if (a.GetComponent<Controller_Popup_Adventure_Slot>().qidx <
                     b.GetComponent<Controller_Popup_Adventure_Slot>().qidx)
            {
                return -1;
            }
        }

        return 0;
    }

    void SetTimer()
    {
    }

    public override void Recv_Error(int _rt)
    {
    }
}
