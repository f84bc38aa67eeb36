/*
 * Attaches an effect icon to a captain display, using the local player's captain when the target
 * equals the signed-in account's uid and the opponent's otherwise. Each SetAttachEffect overload
 * records the ids and turn, parents this object under skill_dummy and sets the icon sprite. The
 * callback overload first plays the table's attach effect and runs the callback when it ends; the
 * others go straight to the equip animation. Finish plays the finish effect and reports back
 * through its callback.
 */
using UnityEngine;

public class AttachEffect_Captain : AttachEffect
{
	public int turn;

	private Animator anim;

	private Transform trCaptain;

	private Transform trAttach;

	private DeleGenericNoParam dele_attach;

	private CompleteSubNotification dele_finish;

	private void OnDisable()
	{
		// Layer 2 goes back to idle only when skill_dummy has fewer than two children, so it is
		// left alone while other objects remain attached.
		if (anim != null && trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0f);
		}
	}

	/// <summary>
	/// Needs a table row whose efidx matches, since its fields are read directly;
	/// SkillAttachEffectEnd is the effect's completion callback, so _dele runs only after the
	/// effect ends.
	/// </summary>
	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, DeleGenericNoParam _dele)
	{
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		turn = _turn;
		dele_attach = _dele;
		if (target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
		}
		else
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
		}
		trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
		Util.AttachTransform(base.gameObject, trAttach);
		anim = trCaptain.GetComponentInChildren<Animator>();
		if (trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0f);
		}
		Transform trFX = Util.FindChildRecursive(trCaptain, "fx_dummy");
		// The lambda reads the efidx field set above, so it matches the index just passed in.
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == efidx);
		Util.ShowSkillEffect(skillEffectRuleDesc.eft_script, trFX, 55, SkillAttachEffectEnd);
		// The icon UISprite must sit on this object's first child.
		base.gameObject.transform.GetChild(0).GetComponent<UISprite>()
			.spriteName = skillEffectRuleDesc.eft_script_sub;
	}

	/// <summary>
	/// Takes the icon name from the caller instead of the table and plays no attach effect or
	/// callback.
	/// </summary>
	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid, string _icon)
	{
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		turn = _turn;
		if (target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
		}
		else
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
		}
		trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
		Util.AttachTransform(base.gameObject, trAttach);
		anim = trCaptain.GetComponentInChildren<Animator>();
		base.gameObject.transform.GetChild(0).GetComponent<UISprite>()
			.spriteName = _icon;
		if (trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0f);
		}
		SkillAttachEffectEnd_NoDele();
	}

	public void SetAttachEffect(long _uid, long _tidx, int _efidx, int _turn, long _efseqid)
	{
		Debug.Log("SetAttachEffect");
		efseqid = _efseqid;
		caster = _uid;
		target = _tidx;
		efidx = _efidx;
		turn = _turn;
		if (target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainMe();
		}
		else
		{
			trCaptain = GameGUIManager.Instance.GetTransformCaptainYou();
		}
		trAttach = Util.FindChildRecursive(trCaptain, "skill_dummy");
		Util.AttachTransform(base.gameObject, trAttach);
		anim = trCaptain.GetComponentInChildren<Animator>();
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == efidx);
		base.gameObject.transform.GetChild(0).GetComponent<UISprite>()
			.spriteName = skillEffectRuleDesc.eft_script_sub;
		if (trAttach.childCount < 2)
		{
			anim.Play("Horse_skill_idle", 2, 0f);
		}
		SkillAttachEffectEnd_NoDele();
	}

	/// <summary>
	/// Runs dele_attach at most once, clearing it so a repeated call only replays the animation.
	/// </summary>
	private void SkillAttachEffectEnd()
	{
		Debug.Log("SkillAttachEffectEnd");
		anim.Play("Horse_skill_equip_appear", 2, 0f);
		if (dele_attach != null)
		{
			dele_attach.Invoke();
			dele_attach = null;
		}
	}

	private void SkillAttachEffectEnd_NoDele()
	{
		Debug.Log("SkillAttachEffectEnd");
		anim.Play("Horse_skill_equip_appear", 2, 0f);
	}

	/// <summary>
	/// dele_finish is stored before the effect starts because SkillRunEffectEnd invokes it when the
	/// finish effect ends.
	/// </summary>
	public override void Finish(CompleteSubNotification _dele)
	{
		dele_finish = _dele;
		Transform trFX = Util.FindChildRecursive(trCaptain, "fx_dummy");
		DLL_DataTables.InGames.SkillEffectRuleDesc skillEffectRuleDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((DLL_DataTables.InGames.SkillEffectRuleDesc p) => p.efidx == efidx);
		Util.ShowSkillEffect(skillEffectRuleDesc.eft_script_finish, trFX, 55, SkillRunEffectEnd);
	}

	private void SkillRunEffectEnd()
	{
		dele_finish.Invoke();
	}
}
