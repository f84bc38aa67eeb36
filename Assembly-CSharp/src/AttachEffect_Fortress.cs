/*
 * Shows a skill marker installed on a board tile and carries it through to its finish effect. One
 * of three setup methods works out the card grade and skill rule for the effect index. It then
 * picks an attach point on the tile or its building and parents the marker there, either after an
 * intro effect or straight away, playing a blue or red appear animation. TurnChange tweens a
 * progress slider from the turn counts and plays warnings as the end nears. Finish drains the
 * slider and, once it reads zero, plays the finish effect; the completion handler then fires the
 * stored finish or activate callbacks once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DLL_Common;
using Enums = DLL_Common.Enums;

public class AttachEffect_Fortress : AttachEffect
{
	/// <summary>
	/// Chooses how the slider is driven: TIME and WHEN_TURN_RETURN follow the turn ratio, TURN_NUM
	/// holds at zero.
	/// </summary>
	public Enums.eDestroyedWise wise;

	private Transform trLineRoot;
	private UISlider slider;
	/// <summary>
	/// Set only by Finish; it blocks TurnChange and lets RunFinish go ahead.
	/// </summary>
	private bool runFinish;
	private Animator anim_effect;
	/// <summary>
	/// Card grade for the effect, 1 unless a card is found; grade 4 takes the legend finish path.
	/// </summary>
	public int grade;

	private Transform trAttach;
	/// <summary>
	/// One-shot callback fired by CompleteAttach.
	/// </summary>
	private DeleGenericNoParam dele_attach;
	private CompleteSubNotification dele_finish;
	private CompleteSubNotification dele_activate;

	private void Awake()
	{
		dele_attach = null;

		anim_effect = gameObject.GetComponentInChildren<Animator>();
		trLineRoot = Util.FindChildRecursive(gameObject, "Skill_Line_Dummy").transform;
		slider = Util.FindChildRecursive( gameObject, "Progress Bar" ).GetComponent<UISlider>();
	}

	/// <summary>
	/// Grade lookup: the card level entry whose as_id equals the effect index gives a cidx, and the
	/// card with that cidx gives the grade; if either lookup finds nothing, grade stays 1. The tile
	/// effect plays first, and CompleteEffectEnd attaches the marker only when that effect ends.
	/// </summary>
	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
	{
		TileController tc = TileManager.Instance.GetTileController( (int)_tidx );
		runFinish = false;
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		dele_attach = _dele;
		grade = 1;
		DLL_DataTables.UserAssets.CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(
			p =>
			{
				return p.as_id == _efidx;
			});
		if (card_lv_crew != null)
		{
			DLL_DataTables.UserAssets.CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find(
				p =>
				{
					return p.cidx == card_lv_crew.cidx;
				});
			if (card != null)
			{
				grade = card.grade;
			}
		}
		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == _efidx;
			});
		Util.FindChildRecursive( gameObject, "Sprite_Skill_Icon" ).GetComponent<UISprite>().spriteName = desc.eft_script_sub;

		// With no building, or a level-0 building, the marker goes on the tile's trap node;
		// otherwise it goes on the building's skill dummy.
		if (tc.bc == null)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else if (tc.bc.level == 0)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else
		{
			trAttach = Util.FindChildRecursive(tc.bc.transform, "Skill_Dummy");
		}

		Util.ShowSkillEffect(desc.eft_script, tc.transform, 55, CompleteEffectEnd, false);
	}

	/// <summary>
	/// Unlike the other overloads, this plays no intro effect and attaches at once through
	/// CompleteEffectEnd; it does not set dele_attach.
	/// </summary>
	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, Enums.eDestroyedWise _wise, long _efseqid, string _icon)
	{
		TileController tc = TileManager.Instance.GetTileController((int)_tidx);
		runFinish = false;
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		grade = 1;
		DLL_DataTables.UserAssets.CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(
			p =>
			{
				return p.as_id == _efidx;
			});
		if (card_lv_crew != null)
		{
			DLL_DataTables.UserAssets.CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find(
				p =>
				{
					return p.cidx == card_lv_crew.cidx;
				});
			if (card != null)
			{
				grade = card.grade;
			}
		}
		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == _efidx;
			});
		Util.FindChildRecursive( gameObject, "Sprite_Skill_Icon" ).GetComponent<UISprite>().spriteName = desc.eft_script_sub;

		wise = _wise;
		if (tc.bc == null)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else if (tc.bc.level == 0)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else
		{
			trAttach = Util.FindChildRecursive(tc.bc.transform, "Skill_Dummy");
		}

		// TIME starts full and counts down; TURN_NUM and WHEN_TURN_RETURN start empty.
		if (_wise == Enums.eDestroyedWise.TURN_NUM)
		{
			slider.value = 0f;
		}
		if (_wise == Enums.eDestroyedWise.TIME)
		{
			slider.value = 1f;
		}
		if (_wise == Enums.eDestroyedWise.WHEN_TURN_RETURN)
		{
			slider.value = 0f;
		}

		CompleteEffectEnd();
	}

	/// <summary>
	/// Rebuilds a marker mid-game: the slider is restored right away from the turn counts, while
	/// attaching waits for the tile effect to end.
	/// </summary>
	public void SetAttachEffect_Reconnect(long _uid, long _tidx, int _efidx, int _curturn, int _maxturn, Enums.eDestroyedWise _wise, long _efseqid, Enums.GameRoom.EffectEquipType _type)
	{
		TileController tc = TileManager.Instance.GetTileController((int)_tidx);
		runFinish = false;
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		wise = _wise;
		grade = 1;
		DLL_DataTables.UserAssets.CrewCardLevelStatDesc card_lv_crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(
			p =>
			{
				return p.as_id == _efidx;
			});
		if (card_lv_crew != null)
		{
			DLL_DataTables.UserAssets.CrewCardDesc card = ConfigData.theCrewCardDataTable.card_list.Find(
				p =>
				{
					return p.cidx == card_lv_crew.cidx;
				});
			if (card != null)
			{
				grade = card.grade;
			}
		}

		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == _efidx;
			});
		Util.FindChildRecursive( gameObject, "Sprite_Skill_Icon" ).GetComponent<UISprite>().spriteName = desc.eft_script_sub;

		if (tc.bc == null)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else if (tc.bc.level == 0)
		{
			trAttach = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else
		{
			trAttach = Util.FindChildRecursive(tc.bc.transform, "Skill_Dummy");
		}

		Util.ShowSkillEffect(desc.eft_script, tc.transform, 55, CompleteEffectEnd, false);

		if (wise == Enums.eDestroyedWise.TIME)
		{
			// Example: current turn 2 of 5 gives 1 - 0.4 = 0.6.
			slider.value = 1f - ((float)_curturn / (float)_maxturn);
		}
		if (wise == Enums.eDestroyedWise.WHEN_TURN_RETURN)
		{
			slider.value = 1f - ((float)_curturn / (float)_maxturn);
		}
		if (wise == Enums.eDestroyedWise.TURN_NUM)
		{
			slider.value = 0f;
		}
	}

	/// <summary>
	/// Blue when the caster is the local account's uid, red for anyone else.
	/// </summary>
	private void CompleteEffectEnd()
	{
		if (caster == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			anim_effect.Play("skill_type_install_appear_blue", 0, 0f);
		}
		else
		{
			anim_effect.Play("skill_type_install_appear_red", 0, 0f);
		}

		Util.AttachTransform(gameObject, trAttach);
	}

	public override void CompleteAttach()
	{
		// Cleared after the call, so repeated CompleteAttach calls fire it only once.
		if (dele_attach != null)
		{
			dele_attach.Invoke();
			dele_attach = null;
		}
	}

	public override void TurnChange(int _curturn, int _maxturn)
	{
		// Once Finish has run, turn updates no longer move the slider.
		if (runFinish)
		{
			return;
		}
		float s_value = slider.value;
		// For any wise value not handled below, start and end match and the slider stays where it
		// is.
		float e_value = slider.value;
		if (wise == Enums.eDestroyedWise.TIME)
		{
			// Example: turn 3 of 4 gives e_value 1 - 0.75 = 0.25.
			e_value = 1f - ((float)_curturn / (float)_maxturn);
		}
		if (wise == Enums.eDestroyedWise.WHEN_TURN_RETURN)
		{
			e_value = 1f - ((float)_curturn / (float)_maxturn);
		}
		if (wise == Enums.eDestroyedWise.TURN_NUM)
		{
			e_value = 0f;
		}

		// TIME warns at 3 and then 1 turns remaining (max minus current); the other modes treat
		// _curturn itself as the count left. The warnings play on animator layer 1, so the layer-0
		// install animation keeps running.
		if (wise == Enums.eDestroyedWise.TIME)
		{
			if (_maxturn - _curturn == 3)
			{
				anim_effect.Play("ingame_building_skill_warning_01", 1, 0f);
			}
			if (_maxturn - _curturn == 1)
			{
				anim_effect.Play("ingame_building_skill_warning_02", 1, 0f);
			}
		}
		else
		{
			if (_curturn == 3)
			{
				anim_effect.Play("ingame_building_skill_warning_01", 1, 0f);
			}
			if (_curturn == 1)
			{
				anim_effect.Play("ingame_building_skill_warning_02", 1, 0f);
			}
		}
		// A 0.1-second linear tween; when it ends, OnFinished retries RunFinish, which does
		// nothing unless Finish has run and the slider is at zero.
		Tweener t = DOVirtual.Float(s_value, e_value, 0.1f, OnProgressbar).SetEase(Ease.Linear);
		// Initializes the tween now rather than on its first update.
		t.ForceInit();
		t.OnComplete(OnFinished);
	}

	private void OnProgressbar(float _value)
	{
		slider.value = _value;
	}

	private void OnFinished()
	{
		// Unity can't start a coroutine on an inactive object, so while inactive the retry is
		// skipped.
		if (gameObject.activeInHierarchy)
			StartCoroutine(ProcessRunFinish());
	}

	/// <summary>
	/// Puts RunFinish off by one frame, outside the tween's completion callback.
	/// </summary>
	IEnumerator ProcessRunFinish()
	{
		yield return null;
		RunFinish();
	}

	public override void Finish(CompleteSubNotification _dele)
	{
		Debug.Log("Finish");
		// If the slider isn't empty yet, the immediate RunFinish below returns early; the drain
		// tween's OnFinished retries it once the value reaches zero.
		if (slider.value > 0f)
		{
			Tweener t = DOVirtual.Float(slider.value, 0f, 0.1f, OnProgressbar).SetEase(Ease.Linear);
			t.ForceInit();
			t.OnComplete(OnFinished);
		}

		dele_finish = _dele;
		runFinish = true;
		RunFinish();
	}

	public override void Activate(CompleteSubNotification _dele)
	{
		dele_activate = _dele;
		RunActivate();
	}

	/// <summary>
	/// Runs only after Finish and with the slider at zero; earlier calls return without effect.
	/// </summary>
	private void RunFinish()
	{
		if (!runFinish)
		{
			return;
		}

		if (slider.value > 0f)
		{
			return;
		}

		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == efidx;
			});

		// Grade 4 plays a fixed effect that leads into the legend page; other grades play the
		// rule's finish-prepare effect.
		if (grade == 4)
		{
			Util.ShowSkillEffect("FX_skill_install_4th_active", gameObject.transform, 51, CompleteEffectFinish_Legend, false);
		}
		else
		{
			Util.ShowSkillEffect(desc.eft_script_finish_prepare, gameObject.transform, 51, CompleteEffectFinish, false);
		}

		// The screen quake fires only when the rule's quake field is exactly "quake".
		if ("quake" == desc.eft_script_quake)
		{
			GameGUIManager.Instance.Quake();
		}
	}

	/// <summary>
	/// Activation skips the slider gate and plays the rule's finish effect straight away.
	/// </summary>
	private void RunActivate()
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == efidx;
			});

		Debug.Log(desc.eft_script_finish);
		Util.ShowSkillEffect(desc.eft_script_finish, gameObject.transform, 51, CompleteEffectFinish, true);
	}

	private void CompleteEffectPrepare()
	{
	}

	/// <summary>
	/// Shared end point for both finish and activate; each stored callback fires at most once and
	/// is then cleared.
	/// </summary>
	private void CompleteEffectFinish()
	{
		if (dele_finish != null)
		{
			CompleteEffectPrepare();
			dele_finish.Invoke();
			dele_finish = null;
		}

		if (dele_activate != null)
		{
			dele_activate.Invoke();
			dele_activate = null;
		}
	}

	/// <summary>
	/// Opens the legend page, then gets its controller and has it play the finish-prepare script,
	/// which calls back into CompleteEffectFinish.
	/// </summary>
	private void CompleteEffectFinish_Legend()
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == efidx;
			});

		PageManager.Instance.OpenPage("Ingame_Skill_Legend", string.Empty, null);
		PageController_Ingame_Skill_Legend PG = PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").GetComponent<PageController_Ingame_Skill_Legend>();
		PG.PlayLegendSkill(desc.eft_script_finish_prepare, CompleteEffectFinish);
	}

	/// <summary>
	/// Reacts only to the marker's own target tile; it hides the link line and idles while the
	/// building changes.
	/// </summary>
	private void SEND_Tile_Level_Change_Start(int _tidx)
	{
		if (target != _tidx)
			return;

		GameObject line = Util.FindChildRecursive( gameObject, "Skill_Line_Dummy" );
		line.SetActive( false );

		anim_effect.Play("skill_type_install_idle", 0, 0f);
	}

	/// <summary>
	/// Works the attach point out again for the new building level, since the old building's dummy
	/// may no longer apply. Unlike setup, this reads tc.bc.level without checking for null.
	/// </summary>
	private void SEND_Tile_Level_Change_End(int _tidx)
	{
		if (target != _tidx)
			return;

		// 팹 올라가면서 이펙트 재생
		TileController tc = TileManager.Instance.GetTileController(_tidx);

		Transform skill_dummy = null;
		if (tc.bc.level == 0)
		{
			skill_dummy = Util.FindChildRecursive(tc.transform, "Building_Skill_Trap");
		}
		else
		{
			skill_dummy = Util.FindChildRecursive(tc.bc.transform, "Skill_Dummy");
		}
		// 스킬 아이콘 건물에 붙이기
		Util.AttachTransform(gameObject, skill_dummy);

		// Replays the caster-colored appear animation after re-parenting, then shows the link line
		// again.
		if (caster == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			anim_effect.Play("skill_type_install_appear_blue", 0, 0f);
		}
		else
		{
			anim_effect.Play("skill_type_install_appear_red", 0, 0f);
		}

		GameObject line = Util.FindChildRecursive( gameObject, "Skill_Line_Dummy" );
		line.SetActive( true );
	}
}
