/*
 * Runs the in-game battle popup, for either a captain fight or a fortress (siege) fight. It shows
 * both sides, runs a press-and-hold needle whose final angle goes to InGameManager, then plays the
 * result with dice, damage and effects before closing itself. Awake builds the fixed UI once and
 * SetDice adds the dice. Each battle then runs Open, a SetPageData overload (which picks
 * battle_type and starts the countdown), OnPress/OnRelease, and PlayResultDamagedMeYou or
 * PlayResultFortress. Named animation events (OnCompleteAnimPage, dice_damage, dice_disappear)
 * move the result along until OnDisappearEnd closes the page. Close then fires the stored
 * completion delegate once and clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using DLL_Common.Protocol.GameRoom;

/// <summary>
/// Takes its page lifecycle (Open, Close, PageCount) from PageControllerPopupYesNo; the Yes, No and
/// Close button overrides here are empty.
/// </summary>
public class PageController_Ingame_Battle : PageControllerPopupYesNo
{
    private UILabel lbDamage_Me;
    private UILabel lbDamage_Other;
    private Animator anim_battle;
    private Animator anim_roll;
    private Animator anim_timer;
    private Transform trMe;
	private Transform trYou;
	private GameObject goTileHeal_Me;
	private GameObject goTileAttack_Me;
	private GameObject goTileAttackHeal_Me;
	private GameObject goCap_Me;
	private GameObject go_Me;
	private GameObject goTileHeal_You;
	private GameObject goTileAttack_You;
	private GameObject goTileAttackHeal_You;
	private GameObject goCap_You;
	private GameObject go_You;
	private TweenRotation twrRoll;
	/// <summary>
	/// Number of dice on each side still rolling: set by RollDiceFightMe/You, decremented by
	/// CompleteBattleMe/You, and reset to zero in Open.
	/// </summary>
	private int countCompleteDice_Me;
	private int countCompleteDice_You;
	/// <summary>
	/// Filled by SetDice with two dice per side. RollDiceFightMe/You index these lists by position,
	/// so each list must hold at least as many dice as a roll sends.
	/// </summary>
	public List<DiceController_Animator> dice_me = new List<DiceController_Animator>();
	public List<DiceController_Animator> dice_you = new List<DiceController_Animator>();
    private int meGold = 1000;
    private int youGold = 1000;
    /// <summary>
    /// Dice results and damage stored by PlayResultDamagedMeYou or PlayResultFortress; dice_damage
    /// later applies result_dmg.
    /// </summary>
    private int result_dice_me;
    private int result_dice_you;
    private int result_dmg;
	private Transform trEffectDamagedOther1;
	private Transform trEffectDamagedOther2;
	private Transform trEffectDamagedMe1;
	private Transform trEffectDamagedMe2;
	/// <summary>
	/// Buff effect names set by SetBuffMe/SetBuffOther and cleared in Open; a non-empty name
	/// replaces the default crush effect in SetEffectDamaged.
	/// </summary>
	private string effectNameBuffMe;
	private string effectNameBuffOther;
    /// <summary>
    /// Stays none until a SetPageData overload picks captain or fotress; while none, a roll sends
    /// nothing to InGameManager.
    /// </summary>
    public enum BattleType { none, captain, fotress }
    public BattleType battle_type = BattleType.none;
    private GameObject goPassParticle;
    private UISlider slider_pass;
    private float pass_time;
    /// <summary>
    /// DOTween countdown that moves the slider from 1 to 0; OnPress, Open and HideRoll kill it.
    /// </summary>
    private Tweener twPass;
    /// <summary>
    /// Set when a notice carries tutorial data, and consumed by the next "appear" event so the roll
    /// button is highlighted once.
    /// </summary>
    private bool tutorialRoll;
    private BoxCollider bcBattleRoll;
    /// <summary>
    /// Which side loses health when dice_damage fires: set by the PlayResult entry points, with at
    /// most one of the two true.
    /// </summary>
    private bool damaged_me;
    private bool damaged_you;
    private bool damaged_gold;


    protected override void Awake ()
	{
		base.Awake ();
        battle_type = BattleType.none;
        // Looks up the labels and animators by child name anywhere under this page, so renaming
        // these children in the prefab breaks the lookups.
        lbDamage_Me = Util.FindChildRecursive(this.gameObject, "Label_Damage_Me").GetComponent<UILabel>();
        lbDamage_Other = Util.FindChildRecursive(this.gameObject, "Label_Damage_Other").GetComponent<UILabel>();
        anim_battle = Util.FindChildRecursive(this.gameObject, "battle").GetComponent<Animator>();
        anim_roll = Util.FindChildRecursive(this.gameObject, "roll").GetComponent<Animator>();
        anim_timer = Util.FindChildRecursive(this.gameObject, "timer").GetComponent<Animator>();
        
        anim_battle.GetComponent<AnimEventListener>().parent = this.gameObject;

		trMe = Util.FindChildRecursive (this.gameObject.transform, "Mask_me_captain");
        trYou = Util.FindChildRecursive(this.gameObject.transform, "Mask_other_captain");

        Transform trMe_Building = Util.FindChildRecursive(this.gameObject.transform, "Building_Root_me");
        Transform trYou_Building = Util.FindChildRecursive(this.gameObject.transform, "Building_Root_other");


        // Each side gets all three building variants, created once and parented under its building
        // root; InitBattleGUI hides them and the siege SetDisplay shows at most one.
        goTileHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_heal00");
        Util.AttachTransform(goTileHeal_Me, trMe_Building);
        goTileAttack_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(goTileAttack_Me, trMe_Building);
        goTileAttackHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(goTileAttackHeal_Me, trMe_Building);

        goTileHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_heal00");
        Util.AttachTransform(goTileHeal_You, trYou_Building);
        goTileAttack_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
        Util.AttachTransform(goTileAttack_You, trYou_Building);
        goTileAttackHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
        Util.AttachTransform(goTileAttackHeal_You, trYou_Building);


        // The containers start visible; InitBattleGUI hides them and each SetDisplay shows them
        // again.
        go_Me = Util.FindChildRecursive(this.gameObject, "Container_me_blue");
        go_You = Util.FindChildRecursive(this.gameObject, "Container_other_red");

        go_Me.SetActive(true);
        go_You.SetActive(true);

        // The collider is kept so Lock can block presses. The trigger lists are cleared before one
        // delegate is added, so a press starts the needle and a release stops it.
        bcBattleRoll = Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll").GetComponent<BoxCollider>();
        UIEventTrigger roll_trigger = Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll").AddComponent<UIEventTrigger>();
        // The NGUI EventDelegate binds by method name, so renaming OnPress, OnRelease or
        // OnFishdedRoll silently breaks the binding.
        EventDelegate roll_press_callback = new EventDelegate(this, "OnPress");
        roll_trigger.onPress.Clear();
        roll_trigger.onPress.Add(roll_press_callback);
        roll_press_callback = new EventDelegate(this, "OnRelease");
        roll_trigger.onRelease.Clear();
        roll_trigger.onRelease.Add(roll_press_callback);

        // When the needle tween runs to its end while the button is still held, onFinished calls
        // OnFishdedRoll, which sends the angle as a release would.
        twrRoll = Util.FindChildRecursive(this.gameObject, "Needle_dummy_battle").GetComponent<TweenRotation>();
        roll_press_callback = new EventDelegate(this, "OnFishdedRoll");
        twrRoll.onFinished.Clear();
        twrRoll.onFinished.Add(roll_press_callback);

		// Puts the needle at its start angle and stops the tween, so nothing plays before the
		// first press.
		twrRoll.value = Quaternion.Euler(twrRoll.from);
		twrRoll.enabled = false;


		// Anchor points for hit effects on each side: SetEffectDamaged spawns effects under them
		// and RemoveEffectDamaged clears them.
		trEffectDamagedOther1 = Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "other"), "FX_fight_crush_01").transform;
		trEffectDamagedOther2 = Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "other"), "FX_fight_crush_02").transform;
		trEffectDamagedMe1 =Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "me"), "FX_fight_crush_01").transform;
		trEffectDamagedMe2 = Util.FindChildRecursive (Util.FindChildRecursive (this.gameObject, "me"), "FX_fight_crush_02").transform;

        goPassParticle = Util.FindChildRecursive(this.gameObject, "FX_roll_spark");
        slider_pass = Util.FindChildRecursive(this.gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
        pass_time = 10; 
	}

	/// <summary>
	/// Creates four dice from the shared prefab, two per side, each parented at its dummy point.
	/// Their parents are scaled to zero and hidden until a roll scales them to 0.5. Each call
	/// appends, so calling it twice leaves four dice per side.
	/// </summary>
	public void SetDice()
	{
		GameObject go_me = GameObject.Instantiate (GameGUIManager.Instance.pre_battle_dice);
		Transform tr_me = Util.FindChildRecursive (this.gameObject, "Dummy_Me").transform;
		Util.AttachTransform (go_me, tr_me);

		GameObject go_me2 = GameObject.Instantiate (GameGUIManager.Instance.pre_battle_dice);
		Transform tr_me2 = Util.FindChildRecursive (this.gameObject, "Dummy_Me_2").transform;
		Util.AttachTransform (go_me2, tr_me2);

		GameObject go_you = GameObject.Instantiate (GameGUIManager.Instance.pre_battle_dice);
		Transform tr_you = Util.FindChildRecursive (this.gameObject, "Dummy_You").transform;
		Util.AttachTransform (go_you, tr_you);

		GameObject go_you2 = GameObject.Instantiate (GameGUIManager.Instance.pre_battle_dice);
		Transform tr_you2 = Util.FindChildRecursive (this.gameObject, "Dummy_You_2").transform;
		Util.AttachTransform (go_you2, tr_you2);



		dice_me.Add (go_me.GetComponent<DiceController_Animator>());
		dice_me.Add (go_me2.GetComponent<DiceController_Animator>());

		dice_you.Add (go_you.GetComponent<DiceController_Animator>());
		dice_you.Add (go_you2.GetComponent<DiceController_Animator>());

		foreach (DiceController_Animator kv in dice_me) {
			kv.transform.parent.localScale = Vector3.zero;
			kv.HideDice ();
		}
		foreach (DiceController_Animator kv in dice_you) {
			kv.transform.parent.localScale = Vector3.zero;
			kv.HideDice ();
		}

	}


    /// <summary>
    /// Passing true disables the roll button's collider so it takes no presses; Open unlocks it and
    /// every roll end locks it.
    /// </summary>
    private void Lock(bool onOff)
    {
        bcBattleRoll.enabled = !onOff;
    }

    /// <summary>
    /// Fires when the needle reaches the end of its tween while held. It locks input and disables
    /// the tween, so the later OnRelease returns early and the angle is sent only once.
    /// </summary>
    private void OnFishdedRoll()
    {
        Lock(true);

		twrRoll.enabled = false;
		if (battle_type == BattleType.captain) {

			OnClickRoll (twrRoll.value.eulerAngles.z);

		} else if (battle_type == BattleType.fotress) {

			OnClickRoll (twrRoll.value.eulerAngles.z);

		}
    }

    /// <summary>
    /// Restarts the needle from its start on each press. Kill(false) stops the countdown without
    /// completing it, so OnPassTimeout does not run once the player has pressed.
    /// </summary>
    public void OnPress()
    {
		twrRoll.ResetToBeginning ();
		twrRoll.enabled = true;
		twrRoll.PlayForward ();

        goPassParticle.SetActive(false);
        twPass.Kill(false);

        SoundManager.Instance.PlayEffect_ID("EF_13");
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Returns early when the needle is not running: either it was never pressed or OnFishdedRoll
    /// already sent the angle. A press therefore produces at most one roll.
    /// </summary>
    public void OnRelease()
    {
		if (twrRoll.enabled == false) {
			return;
		}

		Lock (true);

		twrRoll.enabled = false;
		if (battle_type == BattleType.captain) {

			OnClickRoll (twrRoll.value.eulerAngles.z);

		} else if (battle_type == BattleType.fotress) {

			OnClickRoll (twrRoll.value.eulerAngles.z);

		}
    }

    /// <summary>
    /// Resets everything one battle leaves behind: buff names, needle angle, dice counters and any
    /// leftover countdown. It then plays "appear", whose completion event makes OnCompleteAnimPage
    /// show the roll UI.
    /// </summary>
    protected override void Open(int _pageCount)
    {
		this.effectNameBuffMe = string.Empty;
		this.effectNameBuffOther = string.Empty;
		twrRoll.value = Quaternion.Euler(twrRoll.from);
		countCompleteDice_Me = 0;
		countCompleteDice_You = 0;

		PageCount = _pageCount;

        twPass.Kill(false);

        anim_battle.Play("appear", 0, 0);
        Lock(false);
    }

    /// <summary>
    /// Receives the countdown tween's value, from 1 down to 0, each update.
    /// </summary>
    private void DoingPassTimer(float _value)
    {
        this.slider_pass.value = _value;
    }

    /// <summary>
    /// The countdown ran out without a press: the roll UI is hidden only while the page is active,
    /// and no angle is sent.
    /// </summary>
    private void OnPassTimeout()
    {
        if (gameObject.activeInHierarchy)
        {
            HideRoll();
        }
    }

    /// <summary>
    /// Animation event handler: "blue" hides my dice, "red" hides the other side's, and "draw"
    /// hides both; any other name does nothing.
    /// </summary>
    public void dice_disappear(string _name)
    {
        if (_name.Equals("blue"))
        {
			foreach (DiceController_Animator kv in dice_me) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
        }

        if (_name.Equals("red"))
        {
			foreach (DiceController_Animator kv in dice_you) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
        }

        if (_name.Equals("draw"))
        {
			foreach (DiceController_Animator kv in dice_me) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
			foreach (DiceController_Animator kv in dice_you) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
        }
    }

    /// <summary>
    /// Animation event handler that applies result_dmg to the losing side. A side's health changes
    /// only when the event name matches it and its damaged flag is set. If the health read
    /// afterwards is zero or below, slow motion is switched on when a captain-fight delegate is
    /// pending and off otherwise. The sound plays on every call.
    /// </summary>
    public void dice_damage(string _name)
    {
        if (_name.Equals("red") && damaged_you == true)
        {
            InGameManager.Instance.SetHealthYouDown(InGameManager.Instance.yourHealth, result_dmg);

			if (InGameManager.Instance.yourHealth <= 0) {
				if (deleCompleteCaptainFight != null) {
					GameGUIManager.Instance.SetSlow (true);
				} else {
					GameGUIManager.Instance.SetSlow (false);
				}
			}
        }

        if (_name.Equals("blue") && damaged_me == true)
        {
            InGameManager.Instance.SetHealthMeDown(InGameManager.Instance.myHealth, result_dmg);

			if (InGameManager.Instance.myHealth <= 0) {
				if (deleCompleteCaptainFight != null) {
					GameGUIManager.Instance.SetSlow (true);
				} else {
					GameGUIManager.Instance.SetSlow (false);
				}
			}
        }

		SoundManager.Instance.PlayEffect_ID("EF_226");
    }

	/// <summary>
	/// Invokes each pending completion delegate once, captain fight first, and clears it so a later
	/// Close cannot fire it again.
	/// </summary>
	public override void Close ()
	{
		base.Close ();

		if (deleCompleteCaptainFight != null)
		{
			deleCompleteCaptainFight.Invoke ();
			deleCompleteCaptainFight = null;
		}

		if (deleCompleteFortressFight != null)
		{
			deleCompleteFortressFight.Invoke ();
			deleCompleteFortressFight = null;
		}

		twrRoll.enabled = false;
	}

	public override void PageRefresh (string _name)
	{
	}

	private void SetPageData(string _result)
    {
        Debug.Log(_result);
    }

    /// <summary>
    /// Resets the display to nothing shown. Captains are loaded only while their field is null, so
    /// the captain IDs are read on the first battle and reused after that. Each captain is attached
    /// under a child named by its ID, or under the mask root if there is no such child. The callers
    /// decide which captain to show.
    /// </summary>
    private void InitBattleGUI()
    {
        goTileHeal_Me.SetActive(false);
        goTileAttack_Me.SetActive(false);
        goTileAttackHeal_Me.SetActive(false);
        go_Me.SetActive(false);

        goTileHeal_You.SetActive(false);
        goTileAttack_You.SetActive(false);
        goTileAttackHeal_You.SetActive(false);
        go_You.SetActive(false);
        
		if (null == goCap_Me)
		{
			string lobby_keyName = "UI/Ingame/Unit/Captain/Spine/Captain_" + GameGUIManager.Instance.capID_Me + "_Me";
			goCap_Me = ObjectLoader.Instance.MakeGO(lobby_keyName);
			Transform tr = Util.FindChildRecursive (this.trMe, GameGUIManager.Instance.capID_Me.ToString());

	        if (null != tr)
				Util.AttachTransform (goCap_Me, tr);
	        else
				Util.AttachTransform(goCap_Me,trMe);

			AnimController animCon = goCap_Me.GetComponent<AnimController>();
			// The third InitAnim argument is derived from PageCount; for example, PageCount 2
			// gives 204.
			animCon.InitAnim("idle", true, (PageCount * 100) + 4);
		}

		if (null == goCap_You)
		{
			string lobby_keyName = "UI/Ingame/Unit/Captain/Spine/Captain_" + GameGUIManager.Instance.capID_You + "_You";
			goCap_You = ObjectLoader.Instance.MakeGO(lobby_keyName);

			Transform tr = Util.FindChildRecursive (this.trYou, GameGUIManager.Instance.capID_You.ToString());

			if (null != tr)
				Util.AttachTransform (goCap_You, tr);
			else
				Util.AttachTransform(goCap_You,trYou);

			AnimController animCon = goCap_You.GetComponent<AnimController>();
			animCon.InitAnim("idle", true, (PageCount * 100) + 4);
		}

		goCap_Me.SetActive (false);
		goCap_You.SetActive (false);
    }

    /// <summary>
    /// Sets up a siege roll. The linear countdown runs over the notice timeout: with a timeout of
    /// 10, the slider reads 0.5 after 5 seconds and OnPassTimeout fires at 0. A tutorial notice
    /// closes the tutorial popup, hides the timer and flags the next "appear" to highlight the roll
    /// button.
    /// </summary>
    private void SetPageData(Notice_RollCombatDiceForSiegeWarAsk _notice)
    {
        battle_type = BattleType.fotress;
        this.SetDisplay(_notice);
        goPassParticle.SetActive(true);
        this.slider_pass.value = 1f;
        this.twPass = DOVirtual.Float(1f, 0f, _notice.timeout, DoingPassTimer).SetEase(Ease.Linear);
        this.twPass.OnComplete(OnPassTimeout);

        if (_notice.tuto != null)
        {
            PageManager.Instance.ClosePage("Popup_Tutorial");
            Util.FindChildRecursive(this.gameObject, "timer").SetActive(false);
            tutorialRoll = true;
        }
    }

	/// <summary>
	/// Same setup as the siege overload, but it marks the battle as a captain fight and shows both
	/// captains.
	/// </summary>
	private void SetPageData(Notice_RollCombatDiceForCaptainCombatAsk _notice)
	{
		battle_type = BattleType.captain;
		this.SetDisplay(_notice);
		goPassParticle.SetActive(true);
		this.slider_pass.value = 1f;
		this.twPass = DOVirtual.Float(1f, 0f, _notice.timeout, DoingPassTimer).SetEase(Ease.Linear);
		this.twPass.OnComplete(OnPassTimeout);

        if (_notice.tuto != null)
        {
            PageManager.Instance.ClosePage("Popup_Tutorial");
            Util.FindChildRecursive(this.gameObject, "timer").SetActive(false);
            tutorialRoll = true;
        }
	}

	/// <summary>
	/// Shows both captains and both containers after InitBattleGUI has hidden them.
	/// </summary>
	private void SetDisplay(Notice_RollCombatDiceForCaptainCombatAsk _notice)
	{
        InitBattleGUI();

		goCap_Me.SetActive (true);
		goCap_You.SetActive (true);
        go_Me.SetActive(true);
        go_You.SetActive(true);
	}

	/// <summary>
	/// Called once after every die on that side reports done; CompleteBattleMe/You clear it after
	/// calling it.
	/// </summary>
	DeleGenericNoParam deleCompleteDiceMe;
	DeleGenericNoParam deleCompleteDiceYou;

	private void SetCompleteDeleMe(DeleGenericNoParam _dele)
	{ 
		deleCompleteDiceMe = _dele;
	}

	private void SetCompleteDeleYou(DeleGenericNoParam _dele)
	{ 
		deleCompleteDiceYou = _dele;
	}

    /// <summary>
    /// Siege display: only the giver's own captain is shown, and the building appears on the other
    /// side. If the tile is not found, an error is logged and the method returns with both
    /// containers visible but no captain or building.
    /// </summary>
    private void SetDisplay(Notice_RollCombatDiceForSiegeWarAsk _notice)
    {
        bool isIAmGiver;

        // The local player counts as giver when the notice's who matches their account uid.
        if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            isIAmGiver = true;
        }
        else
        {
            isIAmGiver = false;
        }
        
        InitBattleGUI();
        
        go_Me.SetActive(true);
        go_You.SetActive(true);

        TileController tile = TileManager.Instance.GetTileController(_notice.tile);

        if (null == tile)
        {
            Util.Log("Can't Find TileController",LogOption.Error,"FF0000");
            return;
        }

        #region 승자 건물

        GameObject goBuilding = null;
        string stand_by_anim = string.Empty;

        if (isIAmGiver)
        {

            goCap_Me.SetActive(true);

            // The flags are checked in the order heal, attack-heal, attack, and a later match
            // overwrites an earlier one, so an attack tile wins when several flags are set.
            if (tile.healTile)
                goBuilding = goTileHeal_You;

            if (tile.attackHealTile)
                goBuilding = goTileAttackHeal_You;

            if (tile.attackTile)
                goBuilding = goTileAttack_You;

			// For the giver, red_my_color picks the blue idle clip and otherwise the red one; the
			// receiver branch below does the reverse. Levels other than 1 or 2 leave the clip name
			// empty.
			if (GameGUIManager.Instance.red_my_color) {
				if (tile.level == 1)
					stand_by_anim = "blue_idle_01";

				if (tile.level == 2)
					stand_by_anim = "blue_idle_02";
			} else {
				if (tile.level == 1)
					stand_by_anim = "red_idle_01";

				if (tile.level == 2)
					stand_by_anim = "red_idle_02";
			}
        }
        else
        {
            goCap_You.SetActive(true);

            if (tile.healTile)
                goBuilding = goTileHeal_Me;

            if (tile.attackHealTile)
                goBuilding = goTileAttackHeal_Me;

            if (tile.attackTile)
                goBuilding = goTileAttack_Me;

			if (GameGUIManager.Instance.red_my_color) {
				if (tile.level == 1)
					stand_by_anim = "red_idle_01";

				if (tile.level == 2)
					stand_by_anim = "red_idle_02";
			} else {
				if (tile.level == 1)
					stand_by_anim = "blue_idle_01";

				if (tile.level == 2)
					stand_by_anim = "blue_idle_02";
			}
        }

        goBuilding.SetActive(true);
        goBuilding.GetComponentInChildren<Animator>().Play(stand_by_anim, 0, 0);
        #endregion

    }

    /// <summary>
    /// Turns the needle's Euler z into a signed angle: 350 becomes -10, and 30 and 180 stay as they
    /// are. The angle goes to the InGameManager call that matches battle_type.
    /// </summary>
    private void OnClickRoll(float _gagebar)
    {
        float angle = _gagebar;

        if (angle > 180) {
            angle -= 360; 
        }

        if (battle_type == BattleType.captain)
        {
            InGameManager.Instance.FightCaptainRollDice(angle);
        }

        if (battle_type == BattleType.fotress)
        {
            InGameManager.Instance.FightFortressRollDice(angle);
        }
    }

    /// <summary>
    /// Ends the roll phase early on timeout: it turns the tutorial off if present, hides the roll
    /// UI, stops the countdown and silences the timer sound.
    /// </summary>
    private void HideRoll()
    {
        if (null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOff();
        }

        anim_roll.Play("disappear", 0, 0);
        twPass.Kill(false);
        SoundManager.Instance.PlayEffectTimer_Off();
    }

    /// <summary>
    /// Spawns a crush effect on the loser's side, choosing the strong one when the winner's value
    /// is above dice_max/2 (integer division). With dice_max 12, a 7 gives crush_02 and a 6 gives
    /// crush_01. A draw spawns nothing. An inactive page cannot run coroutines, so it skips the
    /// animation and goes straight to OnDisappearEnd.
    /// </summary>
    private void PlayResult(int _me, int _you)
    {
        if (_me > _you)
        {
			if (_me > GameGUIManager.Instance.dice_max/2) {
				SetEffectDamaged (this.trEffectDamagedOther2, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_02");
			} else {
				SetEffectDamaged (this.trEffectDamagedOther1, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_01");
			}
        }
        if (_me < _you)
        {
			if (_you > GameGUIManager.Instance.dice_max/2) {
				SetEffectDamaged (this.trEffectDamagedMe2, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_02");
			} else {
				SetEffectDamaged (this.trEffectDamagedMe1, this.effectNameBuffMe, this.effectNameBuffOther, "FX_fight_crush_01");
			}
        }

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ProcessPlayResult(_me, _you));
        }
        else
        {
            OnDisappearEnd();
        }

    }

	/// <summary>
	/// With no buff names set, the default crush effect plays at offset 80. Otherwise the buff
	/// effects replace it, mine at offset 81 and the other side's at 80, and both can play
	/// whichever side won.
	/// </summary>
	private void SetEffectDamaged(Transform _tr, string _buffMe, string _buffYou, string _damaged)
	{
		if (string.IsNullOrEmpty (_buffMe)
		    && string.IsNullOrEmpty (_buffYou)) {
			Util.ShowSkillEffect (_damaged, _tr, this.baseCount + this.PageCount * this.basePer + 80);
		} else {
			if (!string.IsNullOrEmpty (_buffMe)) {
				Util.ShowSkillEffect_BattleBuff (_buffMe, _tr, this.baseCount + this.PageCount * this.basePer + 81);
			}
			if (!string.IsNullOrEmpty (_buffYou)) {
				Util.ShowSkillEffect_BattleBuff (_buffYou, _tr, this.baseCount + this.PageCount * this.basePer + 80);
			}
		}
	}

    /// <summary>
    /// Passes both dice values to the animator, then plays exactly one attack clip chosen by
    /// comparing them.
    /// </summary>
    private IEnumerator ProcessPlayResult(int _me, int _you)
    {
        anim_battle.SetInteger("damage_b", _me);
        anim_battle.SetInteger("damage_r", _you);
        if (_me > _you)
            anim_battle.Play("battle_attack_blue");
        if (_me < _you)
            anim_battle.Play("battle_attack_red");
        if (_me == _you)
            anim_battle.Play("battle_attack_draw");

        yield return null;
    }

    /// <summary>
    /// Captain result: the delegate is kept for Close, and the server HP values are written to
    /// InGameManager before any animation. Only the lower roll is flagged as damaged; on a draw
    /// neither side is.
    /// </summary>
    public void PlayResultDamagedMeYou(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele)
    {
		deleCompleteCaptainFight = _dele;

        result_dice_me = _me;
        result_dice_you = _you;
        result_dmg = _dmg;

        InGameManager.Instance.myHealth = _meHP;
        InGameManager.Instance.yourHealth = _youHP;

        lbDamage_Me.text = _dmg.ToString();
        lbDamage_Other.text = _dmg.ToString();

		damaged_me = false;
		damaged_you = false;
		damaged_gold = false;

        if (_me < _you)
        {
			damaged_me = true;
        }
        if (_me > _you)
        {
			damaged_you = true;
        }

        PlayResult(_me, _you);
    }

	/// <summary>
	/// Invoked and cleared by Close; dice_damage also checks it to choose between slow motion on
	/// and off.
	/// </summary>
	DeleGenericNoParam deleCompleteCaptainFight;

	/// <summary>
	/// Fortress result: giver and receiver are mapped onto me and you by uid. In both branches only
	/// the giver is ever flagged, and only when the receiver rolled higher. Giver 5 against
	/// receiver 8 damages the giver; giver 8 against receiver 5 flags no one, though the attack
	/// animation still plays.
	/// </summary>
	public void PlayResultFortress(Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele)
    {
		deleCompleteFortressFight = _dele;

        damaged_me = false;
        damaged_you = false;
        damaged_gold = false;

        if (_notice.giver.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            result_dice_me = _notice.giver_dice.ResultNo;
            result_dice_you = _notice.receiver_dice.ResultNo;

            result_dmg = _notice.totdmg;
                        
            InGameManager.Instance.myHealth = _notice.giver.curHP;
            InGameManager.Instance.yourHealth = _notice.receiver.curHP;

            if (result_dice_me < result_dice_you)
            {
                damaged_me = true;
            }
        }
        else
        {
            result_dice_me = _notice.receiver_dice.ResultNo;
            result_dice_you = _notice.giver_dice.ResultNo;

            result_dmg = _notice.totdmg;

            InGameManager.Instance.myHealth = _notice.receiver.curHP;
            InGameManager.Instance.yourHealth = _notice.giver.curHP;


            if (result_dice_me > result_dice_you)
            {
                damaged_you = true;
            }
        }

       
        lbDamage_Me.text = _notice.totdmg.ToString();
        lbDamage_Other.text = _notice.totdmg.ToString();

        PlayResult(result_dice_me, result_dice_you);
    }
	private DeleGenericNoParam deleCompleteFortressFight;

    /// <summary>
    /// The counter starts at the number of dice sent, and each die calls CompleteBattleMe when it
    /// finishes. Each rolled die is scaled to 0.5 so it becomes visible.
    /// </summary>
    private void RollDiceFightMe(List<int> _diceNumList)
    {
        countCompleteDice_Me = _diceNumList.Count;

		for (int i = 0; i < _diceNumList.Count; i++) {
			dice_me [i].transform.parent.localScale = Vector3.one * 0.5f;
			dice_me[i].RollDice_Me(_diceNumList[i], false, CompleteBattleMe);
		}

		if (GameGUIManager.Instance.dice_max == 12) {
			SoundManager.Instance.PlayEffect_RollDice();
		} else {
			SoundManager.Instance.PlayEffect_RollDice();
		}
    }

    /// <summary>
    /// Does nothing unless _cri is true; then it plays the "even" roll clip with its sound.
    /// </summary>
    private void RollDiceFightMe_Cri(bool _cri)
    {
        if (!_cri)
            return;

        anim_roll.Play("battle_roll_even", 0, 0);
        SoundManager.Instance.PlayEffect_ID("EF_224");
    }


	/// <summary>
	/// Mirror of RollDiceFightMe for the other side, reporting to CompleteBattleYou.
	/// </summary>
	private void RollDiceFightYou(List<int> _diceNumList)
	{
		countCompleteDice_You = _diceNumList.Count;

		for (int i = 0; i < _diceNumList.Count; i++) {
			dice_you [i].transform.parent.localScale = Vector3.one * 0.5f;
			dice_you[i].RollDice_You(_diceNumList[i], false, CompleteBattleYou);
		}

		if (GameGUIManager.Instance.dice_max == 12) {
			SoundManager.Instance.PlayEffect_RollDice();
		} else {
			SoundManager.Instance.PlayEffect_RollDice();
		}
	}

	/// <summary>
	/// With two dice, the first callback leaves the count at 1 and the second at 0, which invokes
	/// the delegate. If no delegate is set by then, nothing fires for that roll.
	/// </summary>
	private void CompleteBattleMe() {
		countCompleteDice_Me--;
		if (countCompleteDice_Me < 1 && deleCompleteDiceMe != null) {
			deleCompleteDiceMe.Invoke ();
			deleCompleteDiceMe = null;
		}
	}

	private void CompleteBattleYou() {
		countCompleteDice_You--;
		if (countCompleteDice_You < 1 && deleCompleteDiceYou != null) {
			deleCompleteDiceYou.Invoke ();
			deleCompleteDiceYou = null;
		}
	}

	public override void OnClickYes ()
	{
	}

	public override void OnClickNo ()
	{
	}

	public override void OnClickClose ()
	{
	}

	/// <summary>
	/// Routes the buff to my side or the other side by comparing the caster with the local account
	/// uid.
	/// </summary>
	public void SetBuff(long _caster, int _efidx, CompleteSubNotification _dele)
	{
		if (_caster == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
			this.SetBuffMe(_efidx, _dele);
		} else {
			this.SetBuffOther(_efidx, _dele);
		}
	}

	/// <summary>
	/// Looks up the effect rule by id, sets my buff icon and plays the buff clip on animator layer
	/// 1. The finish effect name is stored for SetEffectDamaged, and the callback waits for the
	/// "battle_add_buff_me" event.
	/// </summary>
	private void SetBuffMe(int _efidx, CompleteSubNotification _dele)
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc tbl = 
			ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == _efidx);
		Util.FindChildRecursive(this.gameObject, "buff_icon_me").GetComponent<UISprite>().spriteName = tbl.eft_script_sub;
		this.anim_battle.Play("battle_add_buff_me", 1, 0);

		this.effectNameBuffMe = tbl.eft_script_finish;
		this.deleWinAddBuff_Me = _dele;
	}

	/// <summary>
	/// Same as SetBuffMe for the other side, using animator layer 2 and the "battle_add_buff_other"
	/// event.
	/// </summary>
	private void SetBuffOther(int _efidx, CompleteSubNotification _dele)
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc tbl = 
			ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == _efidx);
		Util.FindChildRecursive(this.gameObject, "buff_icon_other").GetComponent<UISprite>().spriteName = tbl.eft_script_sub;
		this.anim_battle.Play("battle_add_buff_other", 2, 0);

		this.effectNameBuffOther = tbl.eft_script_finish;
		this.deleWinAddBuff_Other = _dele;
	}


    private CompleteSubNotification deleWinAddBuff_Me;
    private CompleteSubNotification deleWinAddBuff_Other;
    private int fightMoney;
    
    /// <summary>
    /// Animation event dispatcher keyed by clip name. A name matching none of the cases does
    /// nothing.
    /// </summary>
    private void OnCompleteAnimPage(string _name)
    {
        if (_name.Equals("appear"))
        {
            // The tutorial highlight runs at most once per flagged notice because the flag is
            // cleared here.
            if (this.tutorialRoll)
            {
                if (null != GameGUIManager.Instance.tutorial)
                {
                    GameGUIManager.Instance.tutorial.SetTutorialOn(Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll")
                        , Util.FindChildRecursive(Util.FindChildRecursive(this.gameObject, "Button_Battl_Roll"), "Sprite_RollBg"));
                }

                this.tutorialRoll = false;
            }

            this.anim_roll.Play("appear", 0, 0);
            SoundManager.Instance.PlayEffectTimer_On("EF_14");
        }

        if (_name.Equals("disappear"))
        {
            OnDisappearEnd();
        }

        // When red attacks, my dice are hidden; when blue attacks, the other side's dice are
        // hidden.
        if (_name.Equals("attack_red"))
        {
			foreach (DiceController_Animator kv in dice_me) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
        }

        if (_name.Equals("attack_blue"))
        {
			foreach (DiceController_Animator kv in dice_you) {
				kv.transform.parent.localScale = Vector3.zero;
				kv.HideDice ();
			}
        }

		// Each buff callback runs once and is cleared, so a repeated event does nothing.
		if (_name.Equals ("battle_add_buff_me")) {
			if (this.deleWinAddBuff_Me != null) {
				this.deleWinAddBuff_Me.Invoke ();
				this.deleWinAddBuff_Me = null;
			}
		}

		if (_name.Equals ("battle_add_buff_other")) {
			if (this.deleWinAddBuff_Other != null) {
				this.deleWinAddBuff_Other.Invoke ();
				this.deleWinAddBuff_Other = null;
			}
		}
    }

    /// <summary>
    /// Resets buff layers 1 and 2 to idle, removes every spawned hit effect, jumps the roll clip to
    /// the end of "disappear" (normalized time 1), then closes this page by its GameObject name.
    /// </summary>
    private void OnDisappearEnd()
    {
		this.anim_battle.Play ("battle_add_buff_me_idle", 1,0);
		this.anim_battle.Play ("battle_add_buff_other_idle", 2,0);
		this.RemoveEffectDamaged (this.trEffectDamagedOther1);
		this.RemoveEffectDamaged (this.trEffectDamagedOther2);
		this.RemoveEffectDamaged (this.trEffectDamagedMe1);
		this.RemoveEffectDamaged (this.trEffectDamagedMe2);
        anim_roll.Play("disappear", 0, 1);
		PageManager.Instance.ClosePage(this.gameObject.name);
        SoundManager.Instance.PlayEffectTimer_Off();
    }

	/// <summary>
	/// Walks children from last to first, so the remaining indexes stay valid if unloading detaches
	/// a child; a transform with no children skips the loop.
	/// </summary>
	private void RemoveEffectDamaged(Transform _tr)
	{
		int length = _tr.childCount-1;
		for (int i = length; i >= 0; --i) {
			ObjectLoader.Instance.Unload (_tr.GetChild (i).gameObject);
		}
	}
}
