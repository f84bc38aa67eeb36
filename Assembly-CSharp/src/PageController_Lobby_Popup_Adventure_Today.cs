/*
 * Fills a lobby popup that shows one adventure task and the rewards it grants, using NGUI widgets
 * looked up by name through a shared UtilComponent. Awake caches that component and wires the
 * yellow button to close the page; Open only records the page count.
 * SetPageData(PerformAdventureTaskCli) looks up the task row in the daily or record table, writes
 * its captions, clears every reward label and hides every reward block. It then turns on one block
 * for each matching reward row and repositions the reward grid. Closing goes through PageManager
 * by the page's GameObject name.
 */
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Adventure;
using DLL_Common.Enums;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;

public class PageController_Lobby_Popup_Adventure_Today : PageController
{
    /// <summary>
    /// Widget registry for this popup; each lookup by name (labels, sprites, game objects, grid)
    /// goes through it, so it must be set before any SetPageData call.
    /// </summary>
    private UtilComponent comp;

    protected override void Awake()
    {
        base.Awake();

        comp = GetComponentInChildren<UtilComponent>();
        // InitComponent runs before the first GetButton lookup below, so the registry is ready
        // when the close button is wired.
        comp.InitComponent();

        // NGUI's EventDelegate binds to the method by its string name, so renaming OnClickClose
        // silently unbinds the button.
        var ev = new EventDelegate(this, "OnClickClose");
        comp.GetButton("Button_Yellow").onClick.Add(ev);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
    }

    void SetPageData(string _result)
    {

    }

    private void SetPageData(PerformAdventureTaskCli _task)
    {
        // Plays the effect sound each time the popup is filled, before any widget is updated.
        SoundManager.Instance.PlayEffect_ID("EF_92");

        AdventureCommon curdata = null;

        // The task's category picks the table, and curqidx is matched against that table's idx;
        // both tables yield an AdventureCommon row.
        if (_task.category == AdventureCategory.daily)
            curdata = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == _task.curqidx);
        if(_task.category == AdventureCategory.record)
            curdata = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == _task.curqidx);

        comp.GetLabel("Label_Title").text = Util.GetCaption(curdata.descTitle);
        comp.GetLabel("Label_Title01").text = Util.GetCaption(curdata.descTitle);
        // The localized sub-description is a format string whose {0} receives the required count;
        // for example, a caption "Win {0} battles" with times 5 reads "Win 5 battles".
        comp.GetLabel("Label_Description").text = string.Format(Util.GetCaption(curdata.descSub), curdata.times);
        // All reward labels are blanked and all four reward blocks hidden first, so a reward type
        // absent from this task leaves nothing from an earlier fill visible.
        comp.GetLabel("Label_Gold_Num").text = string.Empty;
        comp.GetLabel("Label_Gold_Num01").text = string.Empty;
        comp.GetLabel("Label_Gem_Num").text = string.Empty;
        comp.GetLabel("Label_Gem_Num01").text = string.Empty;
        comp.GetLabel("Label_Box_Name").text = string.Empty;
        comp.GetLabel("Label_Box_Name01").text = string.Empty;
        comp.GetLabel("Label_Card_Num").text = string.Empty;
        comp.GetLabel("Label_Card_Num01").text = string.Empty;

        comp.GetGameObject("Reward_Gold").SetActive(false);
        comp.GetGameObject("Reward_Gem").SetActive(false);
        comp.GetGameObject("Reward_Box").SetActive(false);
        comp.GetGameObject("Reward_Card").SetActive(false);

        // Every reward row sharing the task's reward_idx is returned, so one task can show several
        // reward blocks at once.
        List<AdventureReward> rewardList = ConfigData.theAdventureDataTable.DT_AdventureReward.FindAll(p => p.idx == curdata.reward_idx);

        foreach (var reward in rewardList)
        {
            if (reward.type == RewardType.Reward_FC_Gold)
            {
                comp.GetGameObject("Reward_Gold").SetActive(true);
                // "N0" adds group separators and drops decimals in the current culture, so 12500
                // shows as "12,500" under en-US; both copies of each label always receive
                // identical text.
                comp.GetLabel("Label_Gold_Num").text = reward.v1.ToString("N0");
                comp.GetLabel("Label_Gold_Num01").text = reward.v1.ToString("N0");
            }

            if (reward.type == RewardType.Reward_FC_Gem)
            {
                comp.GetGameObject("Reward_Gem").SetActive(true);
                comp.GetLabel("Label_Gem_Num").text = reward.v1.ToString("N0");
                comp.GetLabel("Label_Gem_Num01").text = reward.v1.ToString("N0");
            }

            if (reward.type == RewardType.Reward_Pack_TCBox)
            {
                // For box rewards v1 holds the box index, which is resolved to its icon and
                // caption name.
                TCBoxPrimeInfo curBoxType = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.v1);

                comp.GetGameObject("Reward_Box").SetActive(true);
                comp.GetSprite("Sprite_Box").spriteName = curBoxType.icon;
                comp.GetSprite("Sprite_Box01").spriteName = curBoxType.icon;
                comp.GetSprite("Sprite_Box02").spriteName = curBoxType.icon;
                comp.GetLabel("Label_Box_Name").text = Util.GetCaption(curBoxType.name);
                comp.GetLabel("Label_Box_Name01").text = Util.GetCaption(curBoxType.name);
            }

            if (reward.type == RewardType.Reward_ITM_CaptainCard)
            {
                // For card rewards v1 is the card index and v2 the quantity. Captain, ship and
                // crew cards all share the single Reward_Card block, so when several card rewards
                // exist the last one processed wins.
                CaptainCardDesc curCard = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == reward.v1);

                comp.GetGameObject("Reward_Card").SetActive(true);
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                comp.GetSprite("Sprite_Character").spriteName = curCard.icon;
                // Captain cards always use the Efic frame, while ship cards below always use the
                // Normal frame.
                comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
            }

            if (reward.type == RewardType.Reward_ITM_ShipCard)
            {
                ShipCardDesc curCard = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == reward.v1);

                comp.GetGameObject("Reward_Card").SetActive(true);
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                comp.GetSprite("Sprite_Character").spriteName = curCard.icon;
                comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
            }

            if (reward.type == RewardType.Reward_ITM_CrewCard)
            {
                CrewCardDesc curCard = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == reward.v1);

                comp.GetGameObject("Reward_Card").SetActive(true);
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                comp.GetLabel("Label_Card_Num01").text = reward.v2.ToString("N0");
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
                comp.GetSprite("Sprite_Character").spriteName = curCard.icon;

                // The crew frame follows grade: 1 Normal, 2 Rare, 3 Efic, 4 Legend, and any other
                // grade falls back to Normal.
                switch (curCard.grade)
                {
                    case 1:
                        comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                        break;
                    case 2:
                        comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Rare;
                        break;
                    case 3:
                        comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
                        break;
                    case 4:
                        comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Legend;
                        break;
                    default:
                        comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                        break;
                }
            }
        }

        // Repositioning after the SetActive calls lets the grid lay out only the reward blocks
        // that ended up active.
        comp.GetGrid("Grid_Reward").Reposition();
    }

    public override void PageRefresh(string _name)
    {

    }

    void OnClickFreeAD()
    {

    }

    void OnClickClose()
    {
        // Closes this popup through PageManager, keyed by this GameObject's name.
        PageManager.Instance.ClosePage(this.gameObject.name);
    }
}
