/*
 * Shows the end-of-match result from a Notice_GameResult. SetPageData stores the notice, and
 * ShowResult fills the bounty, gold, round, dice and medal labels, picks the captain sprite, and
 * starts the win, draw or defeat animations on several Animator layers. The other methods also
 * read the stored notice, so SetPageData must run before them. The label callbacks tween bounty
 * and gold from their original to their summed values through DisplayBounty and DisplayGold.
 * OnCompleteAnimPage applies each dice bonus entry. OnClickLobby either starts the next tutorial
 * game or closes the result.
 */
using DG.Tweening;
using UnityEngine;
using DLL_Common;
using DLL_DataTables;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.UserAssets;
using DLL_Common.Enums;
using DLL_DataTables.UserAssets;

public class PageController_Ingame_GameOver : PageController
{
    /// <summary>
    /// Animator for the whole result panel; different Play calls target different layers (0, 3 to
    /// 9) so several result animations can run at once.
    /// </summary>
    Animator animResult;

    /// <summary>
    /// Copied from the notice's bNextTuto; it chooses both the lobby button caption and what
    /// OnClickLobby does.
    /// </summary>
    bool next_tuto;
    UIButton btLobby1;

    UILabel lbBounty;
    UILabel lbGold;
    UILabel lbRoundReward;
    UILabel lbRound;
    UISprite spDice;
    UILabel lbMedal_KO;
    UILabel lbMedal_BOSS;
    UILabel lbMedal_COMBO;
    UILabel lbBounty_bonus;
    UILabel lbGold_bonus;
    UILabel lbMedal_KO_bonus;
    UILabel lbMedal_BOSS_bonus;
    UILabel lbMedal_COMBO_bonus;

    /// <summary>
    /// Win streak shown on victory: 1 by default, or the ranked summary's srt_cur when one is
    /// present.
    /// </summary>
    int str_wins;
    Notice_GameResult notice_gameresult;
    long orgBTPT;
    long extendBTPT;
    UISprite spCaptain;

    protected override void Awake()
    {
        base.Awake();
        // Flag inherited from PageController that marks this page as the game-over page.
        isGameOverPage = true;

        animResult = Util.FindChildRecursive(gameObject, "GameResult").GetComponent<Animator>();

        EventDelegate eventDelegate = new EventDelegate(this, "OnClickLobby");
        btLobby1 = Util.FindChildRecursive(gameObject, "Button_lobby1").GetComponent<UIButton>();
        btLobby1.onClick.Add(eventDelegate);

        lbBounty = Util.FindChildRecursive(gameObject, "Label_Bounty").GetComponent<UILabel>();
        lbGold = Util.FindChildRecursive(gameObject, "Label_Gold_change").GetComponent<UILabel>();
        spCaptain = Util.FindChildRecursive(gameObject, "Sprite_Horse_captain_main").GetComponent<UISprite>();

        lbRoundReward = Util.FindChildRecursive(gameObject, "Label_RoundNum").GetComponent<UILabel>();
        lbRound = Util.FindChildRecursive(gameObject, "Label_RoundNum_Reward").GetComponent<UILabel>();
        spDice = Util.FindChildRecursive(gameObject, "Sprite_Dice_Img").GetComponent<UISprite>();
        lbMedal_KO = Util.FindChildRecursive(gameObject, "Label_Medal_Num_KO").GetComponent<UILabel>();
        lbMedal_BOSS = Util.FindChildRecursive(gameObject, "Label_Medal_Num_BOSS").GetComponent<UILabel>();
        lbMedal_COMBO = Util.FindChildRecursive(gameObject, "Label_Medal_Num_COMBO").GetComponent<UILabel>();
        var trans_common = Util.FindChildRecursive(gameObject, "Common");
        // Every bonus label has the same name, Label_Medal_Num_Dice_Reward, so each search is
        // scoped to its own parent under Common to get the right one.
        lbBounty_bonus = Util.FindChildRecursive(Util.FindChildRecursive(trans_common, "Bounty"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbGold_bonus = Util.FindChildRecursive(Util.FindChildRecursive(trans_common, "Gold"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_KO_bonus = Util.FindChildRecursive(Util.FindChildRecursive(trans_common, "Sprite_Icon_KO"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_BOSS_bonus = Util.FindChildRecursive(Util.FindChildRecursive(trans_common, "Sprite_Icon_Slayer"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
        lbMedal_COMBO_bonus = Util.FindChildRecursive(Util.FindChildRecursive(trans_common, "Sprite_Icon_Combo"), "Label_Medal_Num_Dice_Reward").GetComponent<UILabel>();
    }

    protected override void Open(int _pageCount)
    {
        base.PageCount = _pageCount;

        // Re-enables the lobby button's collider, which OnClickLobby turns off after a click, so
        // the page takes input again each time it opens.
        Util.FindChildRecursive(gameObject, "Button_lobby1").GetComponent<BoxCollider>().enabled = true;
    }

    public override void Close()
    {
        base.Close();
    }

    void OnDisable()
    {
    }

    void SetDisplay()
    {
    }

    /// <summary>
    /// Entry point for the result data; ShowResult runs at once, so the notice must be complete
    /// when passed in.
    /// </summary>
    public void SetPageData(Notice_GameResult _notice)
    {
        notice_gameresult = _notice;
        ShowResult();
    }

    void ShowResult()
    {
        var trans_medal = Util.FindChildRecursive(gameObject, "Grid_Icon").transform;
        var label_name = Util.FindChildRecursive(gameObject, "Label_No_Medal");

        // Gains get an explicit plus sign: oribtpt 15 gives "+15" and 0 gives "+0". A negative
        // value such as -3 already prints its own minus sign, so it is used as is.
        string strBTPT = "+" + notice_gameresult.oribtpt.ToString();

        if (notice_gameresult.oribtpt < 0)
            strBTPT = notice_gameresult.oribtpt.ToString();

        lbBounty.text = strBTPT;
        lbGold.text = notice_gameresult.origold.ToString();

        lbRoundReward.text = GameGUIManager.Instance.round.ToString();
        lbRound.text = GameGUIManager.Instance.round.ToString();

        if (notice_gameresult.mdice_bonus != null)
        {
            // Looks up the bonus move dice by its idx in the dice table. The sprite falls back to
            // "-" when no row matches.
            var siId = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == notice_gameresult.mdice_bonus.mdiceidx);
            spDice.spriteName = "-";
            if (siId != null)
                spDice.spriteName = siId.icon_result;
        }

        // Medal icons appear only if at least one medal of any kind was earned. For example, ko 2,
        // boss 0 and combo 0 add up to 2, so all three icons show, reading "x2", "x0" and "x0".
        if (notice_gameresult.medalinfo.ko + notice_gameresult.medalinfo.takenBossMedals + notice_gameresult.medalinfo.combo > 0)
        {
            label_name.SetActive(false);
            trans_medal.GetChild(0).gameObject.SetActive(true);
            trans_medal.GetChild(1).gameObject.SetActive(true);
            trans_medal.GetChild(2).gameObject.SetActive(true);

            // Preset to "x0" so that a medal type with no count still shows a number next to its
            // visible icon.
            lbMedal_KO.text = "x0";
            lbMedal_BOSS.text = "x0";
            lbMedal_COMBO.text = "x0";

            if (notice_gameresult.medalinfo.ko > 0)
            {
                trans_medal.GetChild(0).gameObject.SetActive(true);
                lbMedal_KO.text = "x" + notice_gameresult.medalinfo.ko.ToString();
            }

            if (notice_gameresult.medalinfo.takenBossMedals > 0)
            {
                trans_medal.GetChild(1).gameObject.SetActive(true);
                lbMedal_BOSS.text = "x" + notice_gameresult.medalinfo.takenBossMedals.ToString();
            }

            if (notice_gameresult.medalinfo.combo > 0)
            {
                trans_medal.GetChild(2).gameObject.SetActive(true);
                lbMedal_COMBO.text = "x" + notice_gameresult.medalinfo.combo.ToString();
            }
        }
        else
        {
            // No medals at all: hide the three icons, clear their labels, and show the no-medal
            // text instead.
            label_name.SetActive(true);
            trans_medal.GetChild(0).gameObject.SetActive(false);
            trans_medal.GetChild(1).gameObject.SetActive(false);
            trans_medal.GetChild(2).gameObject.SetActive(false);
            lbMedal_KO.text = string.Empty;
            lbMedal_BOSS.text = string.Empty;
            lbMedal_COMBO.text = string.Empty;
        }

        // The grid is repositioned after its children's visibility changes so the remaining icons
        // are laid out again.
        trans_medal.GetComponent<UIGrid>().Reposition();


        //캡터 이미지
        string atlas_name = string.Format("Horse{0}_blue", GameGUIManager.Instance.capID_Me);

        // The captain atlas is loaded by the player's captain id, for example "Horse3_blue" for
        // capID_Me 3, and the sprite names below must exist in that atlas.
        var obj = ObjectLoader.Instance.Load("horse", atlas_name) as GameObject;
        var atlas = obj.GetComponent<UIAtlas>();
        spCaptain.atlas = atlas;

        if (notice_gameresult.bWin)
        {
            string str = string.Format("captain_{0}_blue_b", GameGUIManager.Instance.capID_Me);
            spCaptain.spriteName = str;
            str_wins = 1;

            // A ranked game overrides the default streak of 1 with the server's current streak
            // value.
            if (notice_gameresult.rankGameSummary != null)
            {
                str_wins = notice_gameresult.rankGameSummary.srt_cur;
            }

            Util.FindChildRecursive(gameObject, "Label_wins_Num").GetComponent<UILabel>().text = str_wins.ToString();

            // Normalized time 0 restarts the clip from its first frame even if this state was
            // already playing.
            animResult.Play("ingame_resurlt_victory_streak", 0, 0);

            SoundManager.Instance.PlayEffect_ID("EF_44", false);

            // On a win, bounty, gold and the three medal counts all get the same fixed tint.
            lbBounty.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbGold.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbMedal_KO.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbMedal_BOSS.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbMedal_COMBO.color = new Color(1f, 0.99215686f, 0.21960784f);

            // The captain animation runs on layer 3, so it plays alongside the layer 0 result clip
            // without replacing it.
            animResult.Play("ingame_resurlt_captain_victory", 3, 0);



        }
        else
        {
            // Draws and defeats both use the "_struck" captain sprite.
            string str = string.Format("captain_{0}_blue_b_struck", GameGUIManager.Instance.capID_Me);
            spCaptain.spriteName = str;

            lbBounty.color = new Color(1f, 0.99215686f, 0.21960784f);
            lbGold.color = new Color(1f, 0.99215686f, 0.21960784f);
            if (notice_gameresult.bDraw)
            {
                animResult.Play("ingame_resurlt_draw", 0, 0);
                SoundManager.Instance.PlayEffect_ID("EF_45", false);
            }
            else
            {
                // A defeat with positive gold uses the "defeat" clip. Zero or negative gold uses
                // the "no" variant.
                if (notice_gameresult.origold > 0)
                {
                    animResult.Play("defeat", 0, 0);
                }
                else
                {
                    animResult.Play("ingame_resurlt_defeat_no", 0, 0);
                }
                SoundManager.Instance.PlayEffect_ID("EF_45", false);
            }

            animResult.Play("ingame_resurlt_captain_defeat", 3, 0);
        }

        // The gold limit marker under Common is shown only when the notice reports bLimitGold.
        if (notice_gameresult.bLimitGold == false)
        {
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Common"), "Limit").SetActive(false);
        }
        else
        {
            Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Common"), "Limit").SetActive(true);
        }

        next_tuto = notice_gameresult.bNextTuto;

        if (next_tuto == true)
        {
            // The caption is written into the button's first child label, so the button must keep
            // that label as child 0.
            btLobby1.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("caption_all_204");
        }
        else
        {
            btLobby1.transform.GetChild(0).GetComponent<UILabel>().text = Util.GetCaption("lobby_button_04");
        }

        if (GameGUIManager.Instance.tutorial != null)
        {
            // Reports completion of the current tutorial step, for example "Tutorial_Game2_Done"
            // for tutoStep 2.
            string tutoLog = string.Format("Tutorial_Game{0}_Done", GameGUIManager.Instance.tutorial.tutoStep);
            MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(tutoLog);
        }

        btLobby1.gameObject.SetActive(true);


        // The dice bonus label plays on layer 9 only when there are bonus entries to apply. When
        // it reaches OnCompleteAnimPage, that method walks the same list.
        if (notice_gameresult.mdice_bonus != null && notice_gameresult.mdice_bonus.list.Count > 0)
            animResult.Play("ingame_resurlt_dice_bonus_label", 9, 0);
    }

    void DisplayGold(float value)
    {
        // Receives tween values between origold and sumgold and rounds them with format "0", so
        // 12.6 shows as "+13".
        lbGold.text = '+' + value.ToString("0");
    }

    void DisplayBounty(float value)
    {
        // The plus sign is added only for values of zero or more; the minus of a negative value
        // comes from ToString. For example, 7.6 shows "+8" and -12.4 shows "-12".
        lbBounty.text = (value < 0 ? "" : "+") + value.ToString("0");
    }

    void DisplayKO(float value)
    {
        // The char 'x' concatenated with a string gives a string such as "x3"; the value is not
        // rounded here.
        lbMedal_KO.text = 'x' + value.ToString();

    }
    void DisplayBOSS(float value)
    {
        lbMedal_BOSS.text = 'x' + value.ToString();
    }

    void DisplayCOMBO(float value)
    {
        lbMedal_COMBO.text = 'x' + value.ToString();
    }

    void OnClickLobby()
    {
        // In a tutorial chain, the game socket is dropped and the main socket's current state is
        // closed before it is swapped for the open state, which then asks to find the next game.
        // Otherwise the in-game manager closes the result.
        if (next_tuto == true)
        {
            MonoSingleton<WebSocketGameManager>.instance.Disconnect();
            MonoSingleton<WebSocketManager>.instance.state.Close();
            MonoSingleton<WebSocketManager>.instance.state = WebSocketStateOpen.Instance;
            WebSocketStateOpen.Instance.AskFindGame();
        }
        else
        {
            InGameManager.Instance.CloseGameResult();
        }

        // Disables the button's collider so further taps do nothing until Open enables it again.
        Util.FindChildRecursive(gameObject, "Button_lobby1").GetComponent<BoxCollider>().enabled = false;
    }

    void OnCompleteAnimPage(string _name)
    {
        Debug.Log(_name);
        if (_name.Equals("ingame_resurlt_dice_bonus_label"))
        {
            // Relies on mdice_bonus being set, which holds when ShowResult started this label
            // animation. Each entry recolors one label with a second tint, plays its own bonus
            // clip on layers 4 to 8, and shows "+value" beside it.
            foreach (var node in notice_gameresult.mdice_bonus.list)
            {
                if (node.type == RewardType.Reward_Game_BTPT)
                {
                    lbBounty.color = new Color(0f, 1f, 0.38039216f);
                    animResult.Play("ingame_resurlt_dice_bonus_bounty", 4, 0);
                    lbBounty_bonus.text = string.Format("+{0}", node.value);
                }

                if (node.type == RewardType.Reward_FC_Gold)
                {
                    lbGold.color = new Color(0f, 1f, 0.38039216f);
                    animResult.Play("ingame_resurlt_dice_bonus_coin", 5, 0);
                    lbGold_bonus.text = string.Format("+{0}", node.value);
                }

                if (node.type == RewardType.Reward_Medal_Ko)
                {
                    // The medal total includes the bonus: ko 2 plus a node value of 1 shows "x3".
                    lbMedal_KO.text = "x" + (notice_gameresult.medalinfo.ko + node.value).ToString("0");
                    lbMedal_KO.color = new Color(0f, 1f, 0.38039216f);
                    animResult.Play("ingame_resurlt_dice_bonus_ko", 6, 0);
                    lbMedal_KO_bonus.text = string.Format("+{0}", node.value);
                }

                if (node.type == RewardType.Reward_Medal_Boss)
                {
                    lbMedal_BOSS.text = "x" + (notice_gameresult.medalinfo.takenBossMedals + node.value).ToString("0");
                    lbMedal_BOSS.color = new Color(0f, 1f, 0.38039216f);
                    animResult.Play("ingame_resurlt_dice_bonus_slayer", 7, 0);
                    lbMedal_BOSS_bonus.text = string.Format("+{0}", node.value);
                }

                if (node.type == RewardType.Reward_Medal_Combo)
                {
                    lbMedal_COMBO.text = "x" + (notice_gameresult.medalinfo.combo + node.value).ToString("0");
                    lbMedal_COMBO.color = new Color(0f, 1f, 0.38039216f);
                    animResult.Play("ingame_resurlt_dice_bonus_combo", 8, 0);
                    lbMedal_COMBO_bonus.text = string.Format("+{0}", node.value);
                }
            }
        }


        if (_name.Equals("disappear"))
        {
            return;
        }
    }

    void OnAnim_GameResult_Throw_BOUNTY_GOLD()
    {
        // Starts both count-up tweens at the same moment, gold first.
        OnAnim_GameResult_Lable_GOLD();
        OnAnim_GameResult_Lable_BOUNTY();
    }

    void OnAnim_GameResult_Throw_GOLD()
    {
    }

    void OnAnim_GameResult_Lable_BOUNTY()
    {
        // Counts from oribtpt to sumbtpt over 0.2 seconds at a constant rate, calling
        // DisplayBounty with each intermediate value.
        DOVirtual.Float(notice_gameresult.oribtpt, notice_gameresult.sumbtpt, .2f, DisplayBounty).SetEase(Ease.Linear);
    }

    void OnAnim_GameResult_Lable_GOLD()
    {
        DOVirtual.Float(notice_gameresult.origold, notice_gameresult.sumgold, .2f, DisplayGold).SetEase(Ease.Linear);
    }

    public override void Recv_Error(int _rt)
    {
    }
}
