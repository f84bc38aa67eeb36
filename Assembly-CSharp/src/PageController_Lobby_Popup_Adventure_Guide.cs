/*
 * Fills a popup with one adventure task's title, description and rewards. The task-typed
 * SetPageData looks up the task's definition by curqidx in the daily or record table and writes
 * its title and description. It then hides every reward group and shows only the ones listed under
 * the definition's reward_idx, loading names and icons from the box and card tables. The yellow
 * button closes the page through the page manager using the object's own name.
 */
using DLL_Common.Adventure;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.Adventure;
using DLL_DataTables.DropContainers;
using DLL_DataTables.UserAssets;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageController_Lobby_Popup_Adventure_Guide : PageController
{
    /// <summary>
    /// Name-based lookup for labels, sprites, objects and the grid, set up in Awake before
    /// SetPageData uses it.
    /// </summary>
    private UtilComponent comp;


    protected override void Awake()
    {
        base.Awake();
        comp = GetComponentInChildren<UtilComponent>();
        comp.InitComponent();

        EventDelegate ed = null;

        ed = new EventDelegate(this, "OnClickClose");
        Util.FindChildRecursive(this.gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add(ed);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
        
    }

    public override void Close()
    {
        base.Close();

    }

    void SetPageData(PerformAdventureTaskCli _next)
    {
        SoundManager.Instance.PlayEffect_ID("EF_92", false);
        
        AdventureCommon common = null;
        // Only the Daily and Record categories select a table, and both match on curqidx.
        if (_next.category == AdventureCategory.daily)
        {
            common = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == _next.curqidx) ;
        }
        if (_next.category == AdventureCategory.record)
        {
            common = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == _next.curqidx);

        }

        GameObject container = Util.FindChildRecursive(this.gameObject, "Container_middle");

        Util.FindChildRecursive(container, "Label_Title").GetComponent<UILabel>().text = Util.GetCaption(common.descTitle);
        // Any {0} in the description caption is replaced by common.times.
        Util.FindChildRecursive(container, "Label_Description").GetComponent<UILabel>().text = String.Format(Util.GetCaption(common.descSub), common.times);

        // Every reward label and group is reset first, so nothing from a previously shown task
        // stays visible.
        comp.GetLabel("Label_Gold_Num").text = string.Empty;
        comp.GetLabel("Label_Gem_Num").text = string.Empty;
        comp.GetLabel("Label_Box_Name").text = string.Empty;
        comp.GetLabel("Label_Card_Num").text = string.Empty;

        comp.GetGameObject("Reward_Gold").SetActive(false);
        comp.GetGameObject("Reward_Gem").SetActive(false);
        comp.GetGameObject("Reward_Box").SetActive(false);
        comp.GetGameObject("Reward_Card").SetActive(false);

        // Several rows can share reward_idx. Each type has one slot, so a later row of the same
        // type overwrites an earlier one, and all three card types share Reward_Card.
        List<AdventureReward> rewards = ConfigData.theAdventureDataTable.DT_AdventureReward.FindAll(p => p.idx == common.reward_idx);
        foreach (AdventureReward reward in rewards)
        {
            if(reward.type == DLL_Common.Enums.RewardType.Reward_FC_Gold)
            {
                comp.GetGameObject("Reward_Gold").SetActive(true);
                // N0 adds group separators and no decimals, so 12500 shows as 12,500 under an
                // English culture.
                comp.GetLabel("Label_Gold_Num").text = reward.v1.ToString("N0");
                continue;
            }
            if (reward.type == DLL_Common.Enums.RewardType.Reward_FC_Gem)
            {
                comp.GetGameObject("Reward_Gem").SetActive(true);
                comp.GetLabel("Label_Gem_Num").text = reward.v1.ToString("N0");
                continue;
            }
            if (reward.type == DLL_Common.Enums.RewardType.Reward_Pack_TCBox)
            {
                TCBoxPrimeInfo tcbox = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == reward.v1);
                comp.GetGameObject("Reward_Box").SetActive(true);
                comp.GetSprite("Sprite_Box").spriteName = tcbox.icon;
                comp.GetSprite("Sprite_Box01").spriteName = tcbox.icon;
                comp.GetLabel("Label_Box_Name").text = Util.GetCaption(tcbox.name);
                continue;
            }
            if (reward.type == DLL_Common.Enums.RewardType.Reward_ITM_CaptainCard)
            {
                CaptainCardDesc capCard = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == reward.v1);
                comp.GetGameObject("Reward_Card").SetActive(true);
                // For cards, v1 picks the card by cidx and v2 is the count shown.
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                // Captain cards always use the epic frame and ship cards the normal frame; only
                // crew cards pick a frame by grade.
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                comp.GetSprite("Sprite_Character").spriteName = capCard.icon;
                comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Efic;
                continue;
            }
            if (reward.type == DLL_Common.Enums.RewardType.Reward_ITM_ShipCard)
            {
                ShipCardDesc shipcard = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == reward.v1);
                comp.GetGameObject("Reward_Card").SetActive(true);
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_cap;
                comp.GetSprite("Sprite_Character").spriteName = shipcard.icon;
                comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
                continue;
            }
            if (reward.type == DLL_Common.Enums.RewardType.Reward_ITM_CrewCard)
            {
                CrewCardDesc crewcard = ConfigData.theCrewCardDataTable.card_list.Find(p=>p.cidx == reward.v1);
                comp.GetGameObject("Reward_Card").SetActive(true);
                comp.GetLabel("Label_Card_Num").text = reward.v2.ToString("N0");
                comp.GetSprite("Sprite_Character").atlas = LobbyGUIManager.Instance.atlas_crew;
                comp.GetSprite("Sprite_Character").spriteName = crewcard.icon;
                // Grades 1 to 4 map to the normal, rare, epic and legend frames, and any other
                // grade falls back to normal.
                switch (crewcard.grade)
                {
                    case 1:comp.GetSprite("Sprite_Frame_Card").spriteName = ConfigData.Frame_Normal;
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
                continue;
            }
        }

        // Lays the reward grid out again after groups were shown or hidden.
        comp.GetGrid("Grid_Reward").Reposition();
    }

    void SetPageData(string _result)
    {

    }

    void OnClickClose()
    {
        PageManager.Instance.ClosePage(this.gameObject.name);
    }

    
}
