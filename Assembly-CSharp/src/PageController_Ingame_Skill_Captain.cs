/*
 * Shows a captain skill cut-in for a Notice_UsingSkill. SetPageData loads the captain prefab by
 * card index, mounts it, starts its idle animation and a ready effect, fills the skill name from
 * the captain card table, and plays the page animation for the caster's side plus two sounds. When
 * either side's page animation completes, the page closes, and Close unloads the loaded captain
 * object.
 */
using System;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables.UserAssets;
using UnityEngine;

public class PageController_Ingame_Skill_Captain : PageController
{
	private Animator anim;
	private Transform trCaptain;
	private Transform trFX;
	private UILabel lbSkill;
	private GameObject goCaptain;
	private string effect_sound_after = string.Empty;

	protected override void Awake()
	{
		base.Awake();
		anim = base.GetComponentInChildren<Animator>();
		GameObject goPage = base.gameObject;
		trCaptain = Util.FindChildRecursive(goPage.transform, "Captain");
		trFX = Util.FindChildRecursive(goPage.transform, "FX_lightning");
		lbSkill = Util.FindChildRecursive(base.gameObject, "Label_Skill").GetComponent<UILabel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
		// Unloads the captain built in SetPageData, so each display loads a new one.
		ObjectLoader.Instance.Unload(goCaptain);
	}

	public override void PageRefresh(string _name)
	{
		SetDisplay();
	}

	private void SetDisplay()
	{
	}

	private void SetPageData(Notice_UsingSkill _notice)
	{
		int cidx = _notice.cidx;
		// For example, cidx 3 loads the prefab at UI/Ingame/Unit/Captain/Spine/Captain_3.
		string pathPrefab = "UI/Ingame/Unit/Captain/Spine/Captain_" + cidx;
		goCaptain = ObjectLoader.Instance.MakeGO(pathPrefab);
		// A child of Captain named after the card index, when present, is the mount point;
		// otherwise the prefab goes directly under Captain.
		Transform trMount = Util.FindChildRecursive(trCaptain, cidx.ToString());
		if (trMount == null)
		{
			Util.AttachTransform(goCaptain, trCaptain);
		}
		else
		{
			Util.AttachTransform(goCaptain, trMount);
		}
		AnimController animController = goCaptain.GetComponent<AnimController>();
		// The sort value grows with PageCount: PageCount 2 gives 204.
		animController.InitAnim("idle", true, PageCount * 100 + 4);
		string _fx = "FX_skill_" + cidx + "_ready";
		Util.ShowSkillEffect_BattleBuff(_fx, trFX, baseCount + (PageCount * basePer + 80));
		string animName = "skill_captain_me_01";
		// A caster other than the signed-in account switches to the other-side animation.
		if (_notice.caster_uid != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			animName = "skill_captain_other_01";
		}
		CaptainCardDesc captainCardDesc = ConfigData.theCaptainCardDataTable.card_list.Find((CaptainCardDesc p) => p.cidx == _notice.cidx);
		string effect_sound_before = captainCardDesc.skill_voice;
		effect_sound_after = captainCardDesc.skill_sfx;
		lbSkill.text = Util.GetCaption(captainCardDesc.c_skill_name);
		anim.Play(animName, 0, 0f);
		SoundManager.Instance.PlayEffect_ID(effect_sound_before, false);
		SoundManager.Instance.PlayEffect_ID(effect_sound_after, false);
	}

	private void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals("skill_captain_me_01"))
		{
			PageManager.Instance.ClosePage(base.gameObject.name);
		}
		if (_name.Equals("skill_captain_other_01"))
		{
			PageManager.Instance.ClosePage(base.gameObject.name);
		}
	}
}
