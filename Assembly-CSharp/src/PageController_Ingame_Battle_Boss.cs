/*
 * Runs the boss-battle page, where one player's captain fights a boss. SetPageData shows only the
 * acting side and, for the local player, starts a countdown. Holding the roll button spins a
 * needle, and its angle goes to InGameManager.FightBossRollDice. PlayResultBoss takes the server's
 * result, updates HP, picks crush effects and plays the attack animation. Animation events then
 * drive dice_disappear, dice_damage and OnCompleteAnimPage, and the "disappear" event reaches
 * OnDisappearEnd, which clears effects and closes the page. The dice, buff and captain-fight
 * callbacks are each cleared after they fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables.BattleBoards;
using UnityEngine;

public class PageController_Ingame_Battle_Boss : PageController
{
	/// <summary>
	/// Which side's captain acts this turn: me when the notice's uid equals the local account's
	/// uid, other for any other uid.
	/// </summary>
	public enum Player
	{
		me,
		other
	}

	private UILabel lbDamage_User;

	private UILabel lbDamage_Boss;

	private Animator anim_battle;

	private Animator anim_roll;

	private TweenRotation twrRoll;

	/// <summary>
	/// Filled by SetDice with two dice per side. RollDiceFightUser indexes it by position, so a
	/// roll list must not have more entries than this list.
	/// </summary>
	private List<DiceController_Animator> dice_user = new List<DiceController_Animator>();

	private List<DiceController_Animator> dice_boss = new List<DiceController_Animator>();

	private int result_dice_user;

	private int result_dice_boss;

	/// <summary>
	/// Total damage from the last Notice_BossCombat, used by dice_damage to animate the captain's
	/// HP loss.
	/// </summary>
	private int result_dmg;

	/// <summary>
	/// Set in PlayResultBoss: the side with the strictly lower roll is damaged, and on a tie
	/// neither flag is set.
	/// </summary>
	private bool damaged_user;

	private bool damaged_boss;

	private Transform trMe;

	private Transform trYou;

	public Player player;

	private Transform trEffectDamagedBoss1;

	private Transform trEffectDamagedBoss2;

	private Transform trEffectDamagedUser1;

	private Transform trEffectDamagedUser2;

	/// <summary>
	/// Finish-effect name from the skill-effect table, set by SetBuffUser and reset to empty in
	/// Open. When non-empty, SetEffectDamaged plays it in place of the plain crush effect.
	/// </summary>
	private string effectNameBuffUser = string.Empty;

	private string effectNameBuffBoss = string.Empty;

	private GameObject goPassParticle;

	private UISlider slider_pass;

	private float pass_time = 10f;

	/// <summary>
	/// Countdown tween for the pass timer. It is killed on Open, on press and in HideRoll, so no
	/// stale timeout can hide a later roll.
	/// </summary>
	private Tweener twPass;

	/// <summary>
	/// Set by a tutorial notice and consumed once when the appear animation ends, to highlight the
	/// roll button.
	/// </summary>
	private bool tutorialRoll;

	private BoxCollider bcBattleRoll;

	private GameObject goCap_Me;

	private GameObject goCap_You;

	/// <summary>
	/// Invoked without a null check when "boss_battle_ui_appear" ends, so it must be set before
	/// that event arrives. Unlike the other callbacks, it is not cleared.
	/// </summary>
	private DeleGenericNoParam deleCompleteReadyRollDice;

	/// <summary>
	/// Comes from PlayResultBoss. Close invokes it once and then clears it, so a second Close does
	/// nothing.
	/// </summary>
	private DeleGenericNoParam deleCompleteCaptainFight;

	/// <summary>
	/// Number of user dice still rolling. Each completion decrements it, and the user callback
	/// fires once it drops below 1.
	/// </summary>
	private int countCompleteDice_User;

	private int countCompleteDice_Boss;

	private DeleGenericNoParam deleCompleteDiceUser;

	private DeleGenericNoParam deleCompleteDiceBoss;

	private CompleteSubNotification deleAddBuff_User;

	private CompleteSubNotification deleAddBuff_Boss;

	/// <summary>
	/// Resolves widgets by child name and wires the needle tween's finish to OnFishdedRoll and the
	/// roll button's press and release to OnPress and OnRelease. The needle is reset to its start
	/// rotation and disabled, so it only spins while the button is held. The crush-effect anchors
	/// share names, so they are found under the "other" (boss) and "me" (user) subtrees.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		lbDamage_User = Util.FindChildRecursive(base.gameObject, "Label_Damage_User").GetComponent<UILabel>();
		lbDamage_Boss = Util.FindChildRecursive(base.gameObject, "Label_Damage_Boss").GetComponent<UILabel>();
		anim_battle = Util.FindChildRecursive(base.gameObject, "battle").GetComponent<Animator>();
		anim_roll = Util.FindChildRecursive(base.gameObject, "roll").GetComponent<Animator>();
		anim_battle.GetComponent<AnimEventListener>().parent = base.gameObject;
		twrRoll = Util.FindChildRecursive(base.gameObject, "Needle_dummy").GetComponent<TweenRotation>();
		EventDelegate eventDelegate = new EventDelegate(this, "OnFishdedRoll");
		twrRoll.onFinished.Clear();
		twrRoll.onFinished.Add(eventDelegate);
		twrRoll.value = Quaternion.Euler(twrRoll.from);
		twrRoll.enabled = false;
		bcBattleRoll = Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll").GetComponent<BoxCollider>();
		UIEventTrigger eventTrigger = Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll").AddComponent<UIEventTrigger>();
		eventDelegate = new EventDelegate(this, "OnPress");
		eventTrigger.onPress.Clear();
		eventTrigger.onPress.Add(eventDelegate);
		eventDelegate = new EventDelegate(this, "OnRelease");
		eventTrigger.onRelease.Clear();
		eventTrigger.onRelease.Add(eventDelegate);
		trMe = Util.FindChildRecursive(base.gameObject.transform, "Container_me");
		trYou = Util.FindChildRecursive(base.gameObject.transform, "Container_other");
		trEffectDamagedBoss1 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "other"), "FX_fight_crush_01").transform;
		trEffectDamagedBoss2 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "other"), "FX_fight_crush_02").transform;
		trEffectDamagedUser1 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "me"), "FX_fight_crush_01").transform;
		trEffectDamagedUser2 = Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "me"), "FX_fight_crush_02").transform;
		goPassParticle = Util.FindChildRecursive(base.gameObject, "FX_roll_spark");
		slider_pass = Util.FindChildRecursive(base.gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
		pass_time = 10f;
	}

	/// <summary>
	/// Creates four dice from one prefab, two per side under the dummy anchors. They start hidden
	/// with a zero-scale parent until a roll scales them up. This must run before any roll, or the
	/// dice lists are empty.
	/// </summary>
	public void SetDice()
	{
		GameObject goDiceMe = UnityEngine.Object.Instantiate(GameGUIManager.Instance.pre_battle_dice);
		Util.AttachTransform(goDiceMe, Util.FindChildRecursive(base.gameObject, "Dummy_Me").transform);
		GameObject goDiceMe2 = UnityEngine.Object.Instantiate(GameGUIManager.Instance.pre_battle_dice);
		Util.AttachTransform(goDiceMe2, Util.FindChildRecursive(base.gameObject, "Dummy_Me_2").transform);
		GameObject goDiceBoss = UnityEngine.Object.Instantiate(GameGUIManager.Instance.pre_battle_dice);
		Util.AttachTransform(goDiceBoss, Util.FindChildRecursive(base.gameObject, "Dummy_Boss").transform);
		GameObject goDiceBoss2 = UnityEngine.Object.Instantiate(GameGUIManager.Instance.pre_battle_dice);
		Util.AttachTransform(goDiceBoss2, Util.FindChildRecursive(base.gameObject, "Dummy_Boss_2").transform);
		dice_user.Add(goDiceMe.GetComponent<DiceController_Animator>());
		dice_user.Add(goDiceMe2.GetComponent<DiceController_Animator>());
		dice_boss.Add(goDiceBoss.GetComponent<DiceController_Animator>());
		dice_boss.Add(goDiceBoss2.GetComponent<DiceController_Animator>());
		foreach (DiceController_Animator diceUser in dice_user)
		{
			diceUser.transform.parent.localScale = Vector3.zero;
			diceUser.HideDice();
		}
		foreach (DiceController_Animator diceBoss in dice_boss)
		{
			diceBoss.transform.parent.localScale = Vector3.zero;
			diceBoss.HideDice();
		}
	}

	private void Start()
	{
		// Picks the stage mask and background child for the boss of the map whose tilelist_key
		// matches the current board. Index boss_id - 1 means boss_id 1 selects child 0. With no
		// matching map, child 0 is shown.
		BattleMapDesc battleMapDesc = ConfigData.theBattleBoardDataTable.map_list.Find((BattleMapDesc p) => p.tilelist_key == GameGUIManager.Instance.tilelistKey);
		if (battleMapDesc == null)
		{
			Util.FindChildRecursive(base.gameObject, "Mask_stage").transform.GetChild(0).gameObject.SetActive(true);
			Util.FindChildRecursive(base.gameObject, "Sprite_BG").transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			Util.FindChildRecursive(base.gameObject, "Mask_stage").transform.GetChild(battleMapDesc.boss_id - 1).gameObject.SetActive(true);
			Util.FindChildRecursive(base.gameObject, "Sprite_BG").transform.GetChild(battleMapDesc.boss_id - 1).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Resets per-battle state so a reopened page starts clean: buff names cleared, needle at its
	/// start angle, countdown killed, roll widget idle and the button unlocked.
	/// </summary>
	protected override void Open(int _pageCount)
	{
		effectNameBuffUser = string.Empty;
		effectNameBuffBoss = string.Empty;
		twrRoll.value = Quaternion.Euler(twrRoll.from);
		PageCount = _pageCount;
		twPass.Kill();
		anim_roll.Play("idle", 0, 0f);
		Lock(false);
	}

	public override void Close()
	{
		base.Close();
		if (deleCompleteCaptainFight != null)
		{
			deleCompleteCaptainFight();
			deleCompleteCaptainFight = null;
		}
	}

	/// <summary>
	/// DOTween callback. It receives values running from 1 down to 0 and writes them to the timer
	/// bar.
	/// </summary>
	private void DoingPassTimer(float _value)
	{
		slider_pass.value = _value;
	}

	/// <summary>
	/// Hides the roll widget only while the page is active in the hierarchy.
	/// </summary>
	private void OnPassTimeout()
	{
		if (base.gameObject.activeInHierarchy)
		{
			HideRoll();
		}
	}

	/// <summary>
	/// InitBattleGUI hides both sides first, so only the acting side's container and captain become
	/// visible. The countdown runs only for the local player: the bar falls linearly from 1 to 0
	/// over _notice.timeout seconds (timeout 10 gives 0.5 after 5 s), and on completion the roll
	/// widget is hidden. A tutorial notice closes the tutorial popup, hides the timer and flags the
	/// roll tutorial.
	/// </summary>
	private void SetPageData(Notice_RollCombatDiceForBossCombatAsk _notice)
	{
		InitBattleGUI();
		if (_notice.who.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			player = Player.me;
			goCap_Me.SetActive(true);
			trMe.gameObject.SetActive(true);
		}
		else
		{
			player = Player.other;
			goCap_You.SetActive(true);
			trYou.gameObject.SetActive(true);
		}
		anim_battle.Play("boss_battle_ui_appear", 0, 0f);
		if (_notice.who.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			goPassParticle.SetActive(true);
			slider_pass.value = 1f;
			twPass = DOVirtual.Float(1f, 0f, _notice.timeout, DoingPassTimer).SetEase(Ease.Linear);
			twPass.OnComplete(OnPassTimeout);
		}
		if (_notice.tuto != null)
		{
			PageManager.Instance.ClosePage("Popup_Tutorial");
			Util.FindChildRecursive(base.gameObject, "timer").SetActive(false);
			tutorialRoll = true;
		}
	}

	/// <summary>
	/// Captains are loaded only once, from a path built from the captain id (id 3 gives
	/// ".../Captain_3_Me"). Each is placed under a child named after the id if one exists, else
	/// under the side container. InitAnim gets PageCount * 100 + 4, so PageCount 2 gives 204.
	/// Everything ends hidden so that the caller can reveal one side.
	/// </summary>
	private void InitBattleGUI()
	{
		if (goCap_Me == null)
		{
			string pathMe = "UI/Ingame/Unit/Captain/Spine/Captain_" + GameGUIManager.Instance.capID_Me + "_Me";
			goCap_Me = ObjectLoader.Instance.MakeGO(pathMe);
			Transform trCapMe = Util.FindChildRecursive(trMe, GameGUIManager.Instance.capID_Me.ToString());
			if (trCapMe != null)
			{
				Util.AttachTransform(goCap_Me, trCapMe);
			}
			else
			{
				Util.AttachTransform(goCap_Me, trMe);
			}
			AnimController animConMe = goCap_Me.GetComponent<AnimController>();
			animConMe.InitAnim("idle", true, PageCount * 100 + 4, false);
		}
		if (goCap_You == null)
		{
			string pathYou = "UI/Ingame/Unit/Captain/Spine/Captain_" + GameGUIManager.Instance.capID_You + "_You";
			goCap_You = ObjectLoader.Instance.MakeGO(pathYou);
			Transform trCapYou = Util.FindChildRecursive(trYou, GameGUIManager.Instance.capID_You.ToString());
			if (trCapYou != null)
			{
				Util.AttachTransform(goCap_You, trCapYou);
			}
			else
			{
				Util.AttachTransform(goCap_You, trYou);
			}
			AnimController animConYou = goCap_You.GetComponent<AnimController>();
			animConYou.InitAnim("idle", true, PageCount * 100 + 4, false);
		}
		trMe.gameObject.SetActive(false);
		trYou.gameObject.SetActive(false);
		goCap_Me.SetActive(false);
		goCap_You.SetActive(false);
	}

	private void SetCompleteDeleReadyRollDice(DeleGenericNoParam _dele)
	{
		deleCompleteReadyRollDice = _dele;
	}

	/// <summary>
	/// Passing true disables the button's collider, which blocks further presses.
	/// </summary>
	private void Lock(bool onOff)
	{
		bcBattleRoll.enabled = !onOff;
	}

	/// <summary>
	/// Runs when the needle tween reaches its end while the button is still held, and sends the
	/// final angle just as a release would.
	/// </summary>
	private void OnFishdedRoll()
	{
		Lock(true);
		twrRoll.enabled = false;
		OnClickRoll(twrRoll.value.eulerAngles.z);
	}

	/// <summary>
	/// Restarts the needle from the beginning on each press and stops the timer particle, the
	/// countdown and the timer sound.
	/// </summary>
	public void OnPress()
	{
		twrRoll.ResetToBeginning();
		twrRoll.enabled = true;
		twrRoll.PlayForward();
		goPassParticle.SetActive(false);
		twPass.Kill();
		SoundManager.Instance.PlayEffect_ID("EF_13");
		SoundManager.Instance.PlayEffectTimer_Off();
	}

	/// <summary>
	/// Acts only while the tween is still enabled. If OnFishdedRoll already fired and disabled it,
	/// this release does not send a second roll.
	/// </summary>
	public void OnRelease()
	{
		if (twrRoll.enabled)
		{
			Lock(true);
			twrRoll.enabled = false;
			OnClickRoll(twrRoll.value.eulerAngles.z);
		}
	}

	/// <summary>
	/// Converts eulerAngles.z, which is in 0..360, to a signed angle in -180..180. For example, 350
	/// becomes -10 while 30 stays 30.
	/// </summary>
	private void OnClickRoll(float _gagebar)
	{
		float angle = _gagebar;
		if (angle > 180f)
		{
			angle -= 360f;
		}
		InGameManager.Instance.FightBossRollDice(angle);
	}

	private void HideRoll()
	{
		if (null != GameGUIManager.Instance.tutorial)
		{
			GameGUIManager.Instance.tutorial.SetTutorialOff();
		}
		anim_roll.Play("disappear", 0, 0f);
		twPass.Kill();
		SoundManager.Instance.PlayEffectTimer_Off();
	}

	/// <summary>
	/// Health for the acting side and the boss is set from the notice before the animation, and
	/// dice_damage later animates the drop from these stored values. Both labels show the same
	/// total damage. The crush effect goes on the loser. It is the strong variant when the winning
	/// roll exceeds dice_max / 2 in integer division: with dice_max 12, a 7 or more gives crush_02,
	/// and 6 or less gives crush_01. A tie spawns no effect. An inactive page skips the animation
	/// and goes straight to OnDisappearEnd.
	/// </summary>
	public void PlayResultBoss(Notice_BossCombat notice, DeleGenericNoParam _dele)
	{
		deleCompleteCaptainFight = _dele;
		result_dice_user = notice.slayer_dice.ResultNo;
		result_dice_boss = notice.boss_dice.ResultNo;
		result_dmg = notice.totdmg;
		if (notice.slayer_dice.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			player = Player.me;
			InGameManager.Instance.myHealth = notice.slayer_sync.curHP;
		}
		else
		{
			player = Player.other;
			InGameManager.Instance.yourHealth = notice.slayer_sync.curHP;
		}
		InGameManager.Instance.SetBossHP(notice.bossHP);
		damaged_user = false;
		damaged_boss = false;
		lbDamage_User.text = notice.totdmg.ToString();
		lbDamage_Boss.text = notice.totdmg.ToString();
		if (result_dice_user < result_dice_boss)
		{
			damaged_user = true;
		}
		if (result_dice_user > result_dice_boss)
		{
			damaged_boss = true;
		}
		if (result_dice_user > result_dice_boss)
		{
			if (result_dice_user > GameGUIManager.Instance.dice_max / 2)
			{
				SetEffectDamaged(trEffectDamagedBoss2, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_02");
			}
			else
			{
				SetEffectDamaged(trEffectDamagedBoss1, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_01");
			}
		}
		if (result_dice_user < result_dice_boss)
		{
			if (result_dice_boss > GameGUIManager.Instance.dice_max / 2)
			{
				SetEffectDamaged(trEffectDamagedUser2, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_02");
			}
			else
			{
				SetEffectDamaged(trEffectDamagedUser1, effectNameBuffUser, effectNameBuffBoss, "FX_fight_crush_01");
			}
		}
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(ProcessPlayResult(result_dice_user, result_dice_boss));
		}
		else
		{
			OnDisappearEnd();
		}
	}

	/// <summary>
	/// With no buff on either side, the plain crush effect plays at offset +80. Otherwise each
	/// present buff's finish effect plays on the same anchor instead (user at +81, boss at +80),
	/// and _damaged is not used.
	/// </summary>
	private void SetEffectDamaged(Transform _tr, string _buffUser, string _buffBoss, string _damaged)
	{
		if (string.IsNullOrEmpty(_buffUser) && string.IsNullOrEmpty(_buffBoss))
		{
			Util.ShowSkillEffect(_damaged, _tr, baseCount + base.PageCount * basePer + 80, null);
			return;
		}
		if (!string.IsNullOrEmpty(_buffUser))
		{
			Util.ShowSkillEffect_BattleBuff(_buffUser, _tr, baseCount + base.PageCount * basePer + 81, null);
		}
		if (!string.IsNullOrEmpty(_buffBoss))
		{
			Util.ShowSkillEffect_BattleBuff(_buffBoss, _tr, baseCount + base.PageCount * basePer + 80, null);
		}
	}

	/// <summary>
	/// The three comparisons are mutually exclusive, so exactly one attack state plays. The rolls
	/// are also passed to the animator as integers.
	/// </summary>
	private IEnumerator ProcessPlayResult(int _user, int _boss)
	{
		anim_battle.SetInteger("damage_user", _user);
		anim_battle.SetInteger("damage_boss", _boss);
		if (_user > _boss)
		{
			anim_battle.Play("boss_battle_attack_captain", 0, 0f);
		}
		if (_user < _boss)
		{
			anim_battle.Play("boss_battle_attack_boss", 0, 0f);
		}
		if (_user == _boss)
		{
			anim_battle.Play("boss_battle_attack_draw", 0, 0f);
		}
		yield return null;
	}

	/// <summary>
	/// Animation-event handler. "user" or "boss" hides that side's dice, "draw" hides both, and any
	/// other name does nothing.
	/// </summary>
	public void dice_disappear(string _name)
	{
		if (_name.Equals("user"))
		{
			foreach (DiceController_Animator diceUser in dice_user)
			{
				diceUser.transform.parent.localScale = Vector3.zero;
				diceUser.HideDice();
			}
		}
		if (_name.Equals("boss"))
		{
			foreach (DiceController_Animator diceBoss in dice_boss)
			{
				diceBoss.transform.parent.localScale = Vector3.zero;
				diceBoss.HideDice();
			}
		}
		if (!_name.Equals("draw"))
		{
			return;
		}
		foreach (DiceController_Animator diceUser in dice_user)
		{
			diceUser.transform.parent.localScale = Vector3.zero;
			diceUser.HideDice();
		}
		foreach (DiceController_Animator diceBoss in dice_boss)
		{
			diceBoss.transform.parent.localScale = Vector3.zero;
			diceBoss.HideDice();
		}
	}

	/// <summary>
	/// Animation-event handler. A boss hit refreshes the boss bar from bossHealth. A user hit
	/// animates the acting captain's health loss by result_dmg. If either captain's health is 0 or
	/// below, GameGUIManager.SetSlow is called. The hit sound plays for any name.
	/// </summary>
	public void dice_damage(string _name)
	{
		if (_name.Equals("boss") && damaged_boss)
		{
			InGameManager.Instance.SetBossHP(InGameManager.Instance.bossHealth);
		}
		if (_name.Equals("user") && damaged_user)
		{
			if (player == Player.me)
			{
				InGameManager.Instance.SetHealthMeDown(InGameManager.Instance.myHealth, result_dmg, null);
			}
			else
			{
				InGameManager.Instance.SetHealthYouDown(InGameManager.Instance.yourHealth, result_dmg, null);
			}
			if (InGameManager.Instance.myHealth <= 0)
			{
				GameGUIManager.Instance.SetSlow();
			}
			if (InGameManager.Instance.yourHealth <= 0)
			{
				GameGUIManager.Instance.SetSlow();
			}
		}
		SoundManager.Instance.PlayEffect_ID("EF_226");
	}

	/// <summary>
	/// The completion counter is set to the number of values before any roll starts. User dice show
	/// at half scale, and each die calls CompleteBattleUser when done.
	/// </summary>
	private void RollDiceFightUser(List<int> _diceNumList)
	{
		countCompleteDice_User = _diceNumList.Count;
		for (int i = 0; i < _diceNumList.Count; i++)
		{
			dice_user[i].transform.parent.localScale = Vector3.one * 0.5f;
			dice_user[i].RollDice_Me(_diceNumList[i], false, CompleteBattleUser);
		}
		if (GameGUIManager.Instance.dice_max == 12)
		{
			SoundManager.Instance.PlayEffect_RollDice();
		}
		else
		{
			SoundManager.Instance.PlayEffect_RollDice();
		}
	}

	/// <summary>
	/// Only a critical roll plays the even-roll animation and its sound.
	/// </summary>
	private void RollDiceFightMe_Cri(bool _cri)
	{
		if (_cri)
		{
			anim_roll.Play("battle_roll_even", 0, 0f);
			SoundManager.Instance.PlayEffect_ID("EF_224");
		}
	}

	/// <summary>
	/// Works like RollDiceFightUser, but the boss dice show at 0.7 scale and report to
	/// CompleteBattleBoss.
	/// </summary>
	private void RollDiceFightBoss(List<int> _diceNumList)
	{
		countCompleteDice_Boss = _diceNumList.Count;
		for (int i = 0; i < _diceNumList.Count; i++)
		{
			dice_boss[i].transform.parent.localScale = Vector3.one * 0.7f;
			dice_boss[i].RollDice_You(_diceNumList[i], false, CompleteBattleBoss);
		}
		if (GameGUIManager.Instance.dice_max == 12)
		{
			SoundManager.Instance.PlayEffect_RollDice();
		}
		else
		{
			SoundManager.Instance.PlayEffect_RollDice();
		}
	}

	private void SetCompleteDeleUser(DeleGenericNoParam _dele)
	{
		deleCompleteDiceUser = _dele;
	}

	private void SetCompleteDeleBoss(DeleGenericNoParam _dele)
	{
		deleCompleteDiceBoss = _dele;
	}

	/// <summary>
	/// With two dice, the count goes 2 to 1 (no call) and then 1 to 0, which fires the callback
	/// once and clears it.
	/// </summary>
	private void CompleteBattleUser()
	{
		countCompleteDice_User--;
		if (countCompleteDice_User < 1 && deleCompleteDiceUser != null)
		{
			deleCompleteDiceUser();
			deleCompleteDiceUser = null;
		}
	}

	private void CompleteBattleBoss()
	{
		countCompleteDice_Boss--;
		if (countCompleteDice_Boss < 1 && deleCompleteDiceBoss != null)
		{
			deleCompleteDiceBoss();
			deleCompleteDiceBoss = null;
		}
	}

	/// <summary>
	/// A positive caster id routes to the user's buff, and 0 or a negative id routes to the boss's.
	/// </summary>
	public void SetBuff(long _caster, int _efidx, CompleteSubNotification _dele)
	{
		if (_caster > 0)
		{
			SetBuffUser(_efidx, _dele);
		}
		else
		{
			SetBuffBoss(_efidx, _dele);
		}
	}

	/// <summary>
	/// The efidx must exist in the skill-effect table, since the result of Find is used directly.
	/// The icon shows eft_script_sub, the buff plays on animator layer 1, and eft_script_finish is
	/// stored for the next crush effect. _dele fires when the "boss_battle_buff_user" event
	/// arrives.
	/// </summary>
	private void SetBuffUser(int _efidx, CompleteSubNotification _dele)
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == _efidx);
		Util.FindChildRecursive(base.gameObject, "buff_icon_user").GetComponent<UISprite>().spriteName = skillEffectRuleDesc.eft_script_sub;
		anim_battle.Play("boss_battle_buff_user", 1, 0f);
		effectNameBuffUser = skillEffectRuleDesc.eft_script_finish;
		deleAddBuff_User = _dele;
	}

	/// <summary>
	/// Mirrors SetBuffUser for the boss, using animator layer 2 and the "boss_battle_buff_boss"
	/// event.
	/// </summary>
	private void SetBuffBoss(int _efidx, CompleteSubNotification _dele)
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == _efidx);
		Util.FindChildRecursive(base.gameObject, "buff_icon_boss").GetComponent<UISprite>().spriteName = skillEffectRuleDesc.eft_script_sub;
		anim_battle.Play("boss_battle_buff_boss", 2, 0f);
		effectNameBuffBoss = skillEffectRuleDesc.eft_script_finish;
		deleAddBuff_Boss = _dele;
	}

	/// <summary>
	/// Dispatches animation events by name. When the page has appeared, the roll widget and timer
	/// sound start only for the local player, and the ready callback runs in either case.
	/// "attack_captain" hides the boss dice and "attack_boss" hides the user dice.
	/// </summary>
	private void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals("boss_battle_ui_appear"))
		{
			if (tutorialRoll)
			{
				if (null != GameGUIManager.Instance.tutorial)
				{
					GameGUIManager.Instance.tutorial.SetTutorialOn(Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll"), Util.FindChildRecursive(Util.FindChildRecursive(base.gameObject, "Button_Battl_Roll"), "Sprite_Roll_Bg"), null);
				}
				tutorialRoll = false;
			}
			if (player == Player.me)
			{
				anim_roll.Play("appear", 0, 0f);
				SoundManager.Instance.PlayEffectTimer_On("EF_14");
			}
			deleCompleteReadyRollDice();
		}
		if (_name.Equals("disappear"))
		{
			OnDisappearEnd();
		}
		if (_name.Equals("attack_captain"))
		{
			foreach (DiceController_Animator diceBoss in dice_boss)
			{
				diceBoss.transform.parent.localScale = Vector3.zero;
				diceBoss.HideDice();
			}
		}
		if (_name.Equals("attack_boss"))
		{
			foreach (DiceController_Animator diceUser in dice_user)
			{
				diceUser.transform.parent.localScale = Vector3.zero;
				diceUser.HideDice();
			}
		}
		if (_name.Equals("boss_battle_buff_user") && deleAddBuff_User != null)
		{
			deleAddBuff_User();
			deleAddBuff_User = null;
		}
		if (_name.Equals("boss_battle_buff_boss") && deleAddBuff_Boss != null)
		{
			deleAddBuff_Boss();
			deleAddBuff_Boss = null;
		}
	}

	/// <summary>
	/// Returns both buff layers to idle and unloads every spawned crush or buff effect. It then
	/// snaps the roll animator to the end of "disappear" (normalized time 1) and closes this page
	/// by its object name.
	/// </summary>
	private void OnDisappearEnd()
	{
		anim_battle.Play("boss_battle_buff_user_idle", 1, 0f);
		anim_battle.Play("boss_battle_buff_boss_idle", 2, 0f);
		RemoveEffectDamaged(trEffectDamagedBoss1);
		RemoveEffectDamaged(trEffectDamagedBoss2);
		RemoveEffectDamaged(trEffectDamagedUser1);
		RemoveEffectDamaged(trEffectDamagedUser2);
		anim_roll.Play("disappear", 0, 1f);
		PageManager.Instance.ClosePage(base.gameObject.name);
		SoundManager.Instance.PlayEffectTimer_Off();
	}

	/// <summary>
	/// Walks children from the last index down, so unloading one child cannot shift the indices of
	/// those not yet visited.
	/// </summary>
	private void RemoveEffectDamaged(Transform _tr)
	{
		for (int i = _tr.childCount - 1; i >= 0; i--)
		{
			ObjectLoader.Instance.Unload(_tr.GetChild(i).gameObject);
		}
	}
}
