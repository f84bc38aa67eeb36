/*
 * A trap marker parented to the tile's trap node. Both setup paths set the icon sprites and pass
 * the building level to the animator (0 with no building). They play the setup animation, show a
 * blue background for the local caster or red for anyone else, and hide that side's captain UI;
 * CompleteAttach shows it again.
 */
using UnityEngine;

public class AttachTrap_Shark : AttachEffect
{
	Animator anim;
	UISprite uiTrap1;
	UISprite uiTrap2;
	GameObject goBlue;
	GameObject goRed;

	CompleteSubNotification dele_attach;

	private void Awake()
	{
		anim = GetComponentInChildren<Animator>();

		GameObject goTrap = Util.FindChildRecursive(gameObject, "trap");
		uiTrap1 = Util.FindChildRecursive(goTrap, "Building_Skill_Trap").transform.GetChild(0).GetComponent<UISprite>();
		uiTrap2 = Util.FindChildRecursive(goTrap, "Ani_Building_Skill_Trap").transform.GetChild(0).GetComponent<UISprite>();
		goBlue = Util.FindChildRecursive(goTrap, "Sprite_SkillBg_color_Blue");
		goRed = Util.FindChildRecursive(goTrap, "Sprite_SkillBg_color_Red");
	}

	public void SetAttachEffectTrap(long _uid, int _tidx, int _efidx, string _icon)
	{
		caster = _uid;
		target = _tidx;
		efidx = _efidx;

		// The icon comes from the caller here; on reconnect it comes from the rule table instead.
		uiTrap1.spriteName = _icon;
		uiTrap2.spriteName = _icon;

		TileController tc = TileManager.Instance.GetTileController(_tidx);

		Transform skill_dummy = tc.transform;
		Transform trap_dummy = Util.FindChildRecursive( skill_dummy, "Building_Skill_Trap" );

		Util.AttachTransform(gameObject, trap_dummy);

		int lv = 0;
		if (tc.bc != null)
		{
			lv = tc.bc.level;
		}
		anim.SetInteger("level",lv);

		anim.Play("skill_trap_setup", 0, 0f);

		if (caster == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.HideCaptainMe();
			goBlue.SetActive(true);
			goRed.SetActive(false);
		}
		else
		{
			GameGUIManager.Instance.HideCaptainYou();
			goBlue.SetActive(false);
			goRed.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the trap after a reconnect; playing setup at normalized time 1 jumps straight to
	/// the end of the animation.
	/// </summary>
	public void SetAttachEffectTrap_Reconnect(long _uid, int _tidx, int _efidx)
	{
		caster = _uid;
		target = _tidx;
		efidx = _efidx;

		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == _efidx;
			});

		uiTrap1.spriteName = desc.eft_script_sub;
		uiTrap2.spriteName = desc.eft_script_sub;

		TileController tc = TileManager.Instance.GetTileController(_tidx);

		Transform skill_dummy = tc.transform;
		Transform trap_dummy = Util.FindChildRecursive( skill_dummy, "Building_Skill_Trap" );

		Util.AttachTransform(gameObject, trap_dummy);

		int lv = 0;
		if (tc.bc != null)
		{
			lv = tc.bc.level;
		}
		anim.SetInteger("level",lv);

		anim.Play("skill_trap_setup", 0, 1f);

		if (caster == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.HideCaptainMe();
			goBlue.SetActive(true);
			goRed.SetActive(false);
		}
		else
		{
			GameGUIManager.Instance.HideCaptainYou();
			goBlue.SetActive(false);
			goRed.SetActive(true);
		}
	}

	/// <summary>
	/// Idles the trap animation only when the level change is on this trap's tile.
	/// </summary>
	private void SEND_Tile_Level_Change_Start(int _tidx)
	{
		if (target != _tidx)
			return;

		anim.Play("skill_trap_idle", 0, 0f);
	}

	private void SEND_Tile_Level_Change_End(int _tidx)
	{
		if (target != _tidx)
			return;

		// 팹 올라가면서 이펙트 재생
		TileController tc = TileManager.Instance.GetTileController(_tidx);

		int lv = 0;
		if (tc.bc != null)
		{
			lv = tc.bc.level;
		}

		// The level is formatted as two digits, so level 2 plays "skill_trap_icon_appear_02".
		string anim_name = string.Format("skill_trap_icon_appear_{0:00}", lv);
		anim.Play(anim_name, 0, 0f);
	}

	public override void CompleteAttach()
	{
		if (caster == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.ShowCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.ShowCaptainYou();
		}
	}
}
