/*
 * Drives one tile building's Animator and power labels. Init loads the building prefab for the
 * attack type and caches the Animator and labels that the other methods use. Build, upgrade and
 * colour-change calls record power, level, owner and tile, pick a red or blue clip, and start
 * BuildPlay. BuildPlay hides that side's captain, opens the tile's level change and waits for the
 * clip to finish. It then shows the captain again, closes the tile change, refreshes the building
 * count and runs the caller's callback. SetBreakBuild opens a tile change that
 * CompleteDestroyBuild closes, and the reconnect and clear variants jump straight to a clip's last
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 건물 Anim 조작
/// </summary>
public class BuildingController : MonoBehaviour
{
	private Animator anim;

	private UILabel lbPreAtt;         // 이전 힘 라벨
	private UILabel lbAtt;            // 힘 라벨
	private UILabel lbPowerUp;        // 위력 상승
	private UILabel lbPowerDown;      // 위력 감소

	/// <summary>
	/// Colour applied to lbAtt by the next ShowSkillEffectStart.
	/// </summary>
	private Color colorAtt = Color.white;		// 힘 컬러

	public int level;			// 건물 레벨
	public int seq;				// 무슨 타일에 속해 있나
	public long owner;			// 건물의 소유자
	public int power;			// 건물의 힘
	public int chgPower;		// 변경될 건물 힘

	/// <summary>
	/// Callback saved by SetBreakBuild and run once by CompleteDestroyBuild.
	/// </summary>
	private CompleteSubNotification deleBreakBuild = null;

	public void Init(ATT_TYPE _type)
	{
		level = 0;

		// Default path, also kept for any type the switch does not list.
		string path = "UI/Ingame/Unit/Building/TileBuilding_atack00";

		switch (_type)
		{
			case ATT_TYPE.attack:
				{
					path = "UI/Ingame/Unit/Building/TileBuilding_atack00";
				}
				break;

			case ATT_TYPE.heal:
				{
					path = "UI/Ingame/Unit/Building/TileBuilding_heal00";
				}
				break;

			case ATT_TYPE.attack_heal:
				{
					path = "UI/Ingame/Unit/Building/TileBuilding_atackheal00";
				}
				break;

			default:
				break;
		}

		GameObject go = ObjectLoader.Instance.MakeGO(path);
		// The prefab is parented under this transform's first child.
		Util.AttachTransform(go, this.transform.GetChild(0));

		anim = go.GetComponentInChildren<Animator>();

		lbPreAtt = Util.FindChildRecursive(go, "LabelPrevDef").GetComponent<UILabel>();
		lbAtt = Util.FindChildRecursive(go, "LabelDef").GetComponent<UILabel>();
		lbPowerUp = Util.FindChildRecursive(go, "LabelDef_up").GetComponent<UILabel>();
		lbPowerDown = Util.FindChildRecursive(go, "LabelDef_down").GetComponent<UILabel>();

		ParticleSystem[] psAr = go.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem ps in psAr)
		{
			// Every particle renderer in the prefab, inactive ones included, is set to sorting
			// order 31.
			ps.GetComponent<Renderer>().sortingOrder = 31;
		}
	}

	/// <summary>
	/// Restores a level 1 building instantly after a reconnect. The clip is red when the owner is
	/// the local user and red_my_color is set, or when the owner is the opponent and it is not;
	/// otherwise it is blue.
	/// </summary>
	public void SetBuildLevel1_Reconnect(long _owner, int _power, int _tile)
	{
		this.power = _power;
		this.lbAtt.text = _power.ToString();
		this.lbAtt.color = Color.white;

		this.level = 1;
		this.seq = _tile;
		this.owner = _owner;

		string animStr = string.Empty;

		if (_owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "red_build";
			}
			else
			{
				animStr = "blue_build";
			}

			BuildPlay_Reconnect(animStr, true);
		}
		else
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "blue_build";
			}
			else
			{
				animStr = "red_build";
			}

			BuildPlay_Reconnect(animStr, false);
		}
	}

	public void SetBuildLevel2_Reconnect(long _owner, int _power, int _tile)
	{
		this.power = _power;
		this.lbAtt.text = _power.ToString();
		this.lbAtt.color = Color.white;

		this.level = 2;
		this.seq = _tile;
		this.owner = _owner;

		string animStr = string.Empty;

		if (_owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "red_upgrade";
			}
			else
			{
				animStr = "blue_upgrade";
			}

			BuildPlay_Reconnect(animStr, true);
		}
		else
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "blue_upgrade";
			}
			else
			{
				animStr = "red_upgrade";
			}

			BuildPlay_Reconnect(animStr, false);
		}
	}

	// 페이지 스킵시 마지막 건설 모션
	void BuildPlay_Reconnect(string _anim, bool _my)
	{
		// Normalized time 1 jumps to the clip's end. Unlike BuildPlay, this touches neither the
		// captains nor the tile's level change, and _my is not read.
		anim.Play(_anim, 0, 1f);

		// 건물레벨에 따라 힌트 처리
		GameGUIManager.Instance.UpdateBuildingCount();
	}



	/// <summary>
	/// Power comes from the tile's att1, not from the notice, so the tile data must already hold
	/// the new value.
	/// </summary>
	public void SetBuildLevel1(DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
	{
		TileController tileCont = TileManager.Instance.GetTileController(_notice.whereTileIdx);

		this.power = tileCont.att1;
		this.lbAtt.text = tileCont.att1.ToString();
		this.lbAtt.color = Color.white;

		this.level = 1;
		this.seq = _notice.whereTileIdx;
		this.owner = _notice.who;

		string animStr = string.Empty;

		if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "red_build";
			}
			else
			{
				animStr = "blue_build";
			}

			StartCoroutine(BuildPlay(animStr, true, _dele));
		}
		else
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "blue_build";
			}
			else
			{
				animStr = "red_build";
			}

			StartCoroutine(BuildPlay(animStr, false, _dele));
		}

		SoundManager.Instance.PlayEffect_ID("EF_19");
	}

	/// <summary>
	/// Same flow as the overload above, with tile and owner read from the skill notice's fort and
	/// owner and a CompleteSubNotification callback.
	/// </summary>
	public void SetBuildLevel1(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_FortressBuild _notice, CompleteSubNotification _dele)
	{
		TileController tileCont = TileManager.Instance.GetTileController(_notice.fort);

		// 요새 공격력 확인 - 타일 정보에서 확인
		this.power = tileCont.att1;
		this.lbAtt.text = tileCont.att1.ToString();
		this.lbAtt.color = Color.white;

		this.level = 1;

		this.seq = _notice.fort;
		this.owner = _notice.owner;

		// 1단계 건물 건설 모션 플레이
		string animStr = string.Empty;

		if (_notice.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "red_build";
			}
			else
			{
				animStr = "blue_build";
			}

			StartCoroutine(BuildPlay(animStr, true, _dele));
		}
		else
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "blue_build";
			}
			else
			{
				animStr = "red_build";
			}

			StartCoroutine(BuildPlay(animStr, false, _dele));
		}

		SoundManager.Instance.PlayEffect_ID("EF_19");
	}

	/// <summary>
	/// Colour follows _my alone (mine blue, other red) without checking red_my_color. seq and owner
	/// are left unchanged, so BuildPlay's tile calls use the seq set earlier.
	/// </summary>
	public void SetBuildLevel1(bool _my, int _att, CompleteSubNotification _dele)
	{
		this.power = _att;
		this.lbAtt.text = _att.ToString();
		this.lbAtt.color = Color.white;

		this.level = 1;

		if (_my)
		{
			StartCoroutine(BuildPlay("blue_build", _my, _dele));
		}
		else
		{
			StartCoroutine(BuildPlay("red_build", _my, _dele));
		}

		SoundManager.Instance.PlayEffect_ID("EF_19");
	}



	public void SetBuildLevel2(DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
	{
		TileController tileCont = TileManager.Instance.GetTileController(_notice.whereTileIdx);

		this.power = tileCont.att2;
		// The old power text is copied to lbPreAtt before lbAtt changes, so lbPreAtt shows the
		// level 1 value.
		this.lbPreAtt.text = this.lbAtt.text;
		this.lbAtt.text = tileCont.att2.ToString();
		this.lbAtt.color = Color.white;

		this.level = 2;
		this.seq = _notice.whereTileIdx;
		this.owner = _notice.who;

		string animStr = string.Empty;

		if (_notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "red_upgrade";
			}
			else
			{
				animStr = "blue_upgrade";
			}

			StartCoroutine(BuildPlay(animStr, true, _dele));
		}
		else
		{
			if (GameGUIManager.Instance.red_my_color)
			{
				animStr = "blue_upgrade";
			}
			else
			{
				animStr = "red_upgrade";
			}

			StartCoroutine(BuildPlay(animStr, false, _dele));
		}

		SoundManager.Instance.PlayEffect_ID("EF_20");
	}

	public void SetBuildLevel2(bool _my, int _att, CompleteSubNotification _dele)
	{
		this.power = _att;
		this.lbPreAtt.text = this.lbAtt.text;
		this.lbAtt.text = _att.ToString();
		this.lbAtt.color = Color.white;

		this.level = 2;

		if (_my)
		{
			StartCoroutine(BuildPlay("blue_upgrade", true, _dele));
		}
		else
		{
			StartCoroutine(BuildPlay("red_upgrade", false, _dele));
		}

		SoundManager.Instance.PlayEffect_ID("EF_20");
	}

	/// <summary>
	/// Plays the destroy clip for the current level and colour, then clears the building's state.
	/// </summary>
	public void SetBreakBuild(CompleteSubNotification _dele = null)
	{
		deleBreakBuild = _dele;

		string animStr = string.Empty;
		// Same colour rule as the build methods. For example, my building with red_my_color false
		// gives true != false, so blue.
		bool blue = (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) != GameGUIManager.Instance.red_my_color;

		if (blue)
		{
			if (level == 1)
			{
				animStr = "build_01_blue_destroy";
			}

			if (level == 2)
			{
				animStr = "build_02_blue_destroy";
			}
		}
		else
		{
			if (level == 1)
			{
				animStr = "build_01_red_destroy";
			}

			if (level == 2)
			{
				animStr = "build_02_red_destroy";
			}
		}

		// Reset only after the clip name is chosen, since that choice needs the old owner and
		// level; seq is kept so CompleteDestroyBuild closes the same tile.
		power = 0;
		level = 0;
		owner = 0;

		// 타일 사용 시작
		InGameManager.Instance.ChangeTileLevelStart(seq);

		// Plays from the first frame; the tile change opened just above stays open until
		// CompleteDestroyBuild runs.
		anim.Play(animStr, 0, 0f);

		SoundManager.Instance.PlayEffect_ID("EF_23");
	}

	/// <summary>
	/// Removes the building at once. It makes the same clip choice as SetBreakBuild but jumps to
	/// the last frame, with no sound, tile change or callback.
	/// </summary>
	public void SetClearBuild()
	{
		string animStr = string.Empty;
		bool blue = (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) != GameGUIManager.Instance.red_my_color;

		if (blue)
		{
			if (level == 1)
			{
				animStr = "build_01_blue_destroy";
			}

			if (level == 2)
			{
				animStr = "build_02_blue_destroy";
			}
		}
		else
		{
			if (level == 1)
			{
				animStr = "build_01_red_destroy";
			}

			if (level == 2)
			{
				animStr = "build_02_red_destroy";
			}
		}

		power = 0;
		level = 0;
		owner = 0;

		anim.Play(animStr, 0, 1f);
	}

	/// <summary>
	/// Finishes a destruction: it refreshes the building count, closes the tile change opened by
	/// SetBreakBuild, and runs the saved callback once.
	/// </summary>
	public void CompleteDestroyBuild()
	{
		// 건물레벨에 따라 힌트 처리
		GameGUIManager.Instance.UpdateBuildingCount();

		// 타일 사용 종료
		InGameManager.Instance.ChangeTileLevelEnd(seq);

		if (null != deleBreakBuild)
		{
			deleBreakBuild();
			deleBreakBuild = null;
		}
	}

	public void SetBuildColorChange(long _uid, CompleteSubNotification _dele = null)
	{
		string animStr = string.Empty;
		
		// Owner is replaced first, so the colour is chosen for the new owner.
		this.owner = _uid;

		// Only levels 1 and 2 animate; at level 0 no clip or callback runs, though the sound below
		// still plays.
		if (this.level == 1)
		{
			if (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				if (GameGUIManager.Instance.red_my_color)
				{
					animStr = "red_change1";
				}
				else
				{
					animStr = "blue_change1";
				}

				StartCoroutine(BuildPlay(animStr, true, _dele));
			}
			else
			{
				if (GameGUIManager.Instance.red_my_color)
				{
					animStr = "blue_change1";
				}
				else
				{
					animStr = "red_change1";
				}

				StartCoroutine(BuildPlay(animStr, false, _dele));
			}
		}

		if (this.level == 2)
		{
			if (owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
			{
				if (GameGUIManager.Instance.red_my_color)
				{
					animStr = "red_change2";
				}
				else
				{
					animStr = "blue_change2";
				}

				StartCoroutine(BuildPlay(animStr, true, _dele));
			}
			else
			{
				if (GameGUIManager.Instance.red_my_color)
				{
					animStr = "blue_change2";
				}
				else
				{
					animStr = "red_change2";
				}

				StartCoroutine(BuildPlay(animStr, false, _dele));
			}
		}

		SoundManager.Instance.PlayEffect_ID("EF_23");
	}

	/// <summary>
	/// Each SetAttribute method ignores a value equal to the current power and differs only in
	/// label colour: white, green for up, red for down.
	/// </summary>
	public void SetAttributeWhite(bool _red, int _att)
	{
		if (this.power == _att) return;

		colorAtt = Color.white;

		this.chgPower = _att;

		ShowSkillEffectStart();
	}

	public void SetAttributeUp(bool _red, int _att)
	{
		if (this.power == _att) return;

		colorAtt = Color.green;

		this.chgPower = _att;

		ShowSkillEffectStart();
	}

	public void SetAttributeDown(bool _red, int _att)
	{
		if (this.power == _att) return;

		colorAtt = Color.red;

		this.chgPower = _att;

		ShowSkillEffectStart();
	}

	private void ShowSkillEffectStart()
	{
		// Must run before power is overwritten, since it compares the new value with the old one.
		AttributeChangeValue(this.chgPower);

		this.power = this.chgPower;

		this.lbPreAtt.text = this.lbAtt.text;
		this.lbAtt.text = this.power.ToString();
		this.lbAtt.color = this.colorAtt;
	}

	private void AttributeChangeValue(int _att)
	{
		// For example, power 5 to 8 shows 3 in the up label and plays energy_up on layer 2. Power
		// 8 to 5 shows 3 in the down label and plays energy_down on layer 2 plus hit_shake on
		// layer 3.
		if (_att > this.power)
		{
			this.lbPowerUp.text = Mathf.Abs(_att - this.power).ToString();
			this.lbPowerDown.text = string.Empty;

			anim.Play("energy_up", 2, 0);
		}
		else
		{
			this.lbPowerUp.text = string.Empty;
			this.lbPowerDown.text = Mathf.Abs(_att - this.power).ToString();

			anim.Play("energy_down", 2, 0);
			anim.Play("hit_shake", 3, 0);
		}
	}

	// 건물 건설/업그레이드 에니메이션 플레이후 종료 확인
	private IEnumerator BuildPlay(string _anim, bool _my, DeleGenericNoParam _dele = null)
	{
		// Starts the clip at its first frame on layer 0 at normal speed.
		anim.Play(_anim, 0, 0f);
		anim.speed = 1.0f;

		// 진행중이던 선언 끊고, 건물 건설 멘트로 교체
		if (_my)
		{
			GameGUIManager.Instance.HideCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.HideCaptainYou();
		}

		// 타일 사용 시작
		InGameManager.Instance.ChangeTileLevelStart(seq);

		// Play switches state on a later update, so the coroutine first waits until layer 0
		// reports the requested state.
		while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_anim))
			yield return null;
		// Then it waits until normalized time passes 1, one full play of the clip. For example,
		// 0.98 keeps waiting and 1.01 continues.
		while (1f >= anim.GetCurrentAnimatorStateInfo(0).normalizedTime)
			yield return null;

		// 건설 멘트 종료됨
		if (_my)
		{
			GameGUIManager.Instance.ShowCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.ShowCaptainYou();
		}

		// 타일 사용 종료
		InGameManager.Instance.ChangeTileLevelEnd(seq);

		// 건물레벨에 따라 힌트 처리
		GameGUIManager.Instance.UpdateBuildingCount();

		// The callback runs after the tile change is closed and the building count is refreshed.
		if (null != _dele)
		{
			_dele();
		}
	}

	/// <summary>
	/// Same sequence as the overload above, for a CompleteSubNotification callback.
	/// </summary>
	private IEnumerator BuildPlay(string _anim, bool _my, CompleteSubNotification _dele)
	{
		anim.Play(_anim, 0, 0f);
		anim.speed = 1.0f;

		// 진행중이던 선언 끊고, 건물 건설 멘트로 교체
		if (_my)
		{
			GameGUIManager.Instance.HideCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.HideCaptainYou();
		}

		// 타일 사용 시작
		InGameManager.Instance.ChangeTileLevelStart(seq);

		while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_anim))
			yield return null;
		while (1f >= anim.GetCurrentAnimatorStateInfo(0).normalizedTime)
			yield return null;

		// 건설 멘트 종료됨
		if (_my)
		{
			GameGUIManager.Instance.ShowCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.ShowCaptainYou();
		}

		// 타일 사용 종료
		InGameManager.Instance.ChangeTileLevelEnd(seq);

		// 건물레벨에 따라 힌트 처리
		GameGUIManager.Instance.UpdateBuildingCount();

		if (null != _dele)
		{
			_dele();
		}
	}

	/// <summary>
	/// Same sequence with a chosen layer and start time. The waits still check layer 0, and the
	/// callback receives _my.
	/// </summary>
	private IEnumerator BuildPlay(string _name, int _layer, float _normalizedTime, bool _my, DeleGenericOneParam<bool> _dele = null)
	{
		anim.Play(_name, _layer, _normalizedTime);
		anim.speed = 1.0f;

		// 진행중이던 선언 끊고, 건물 건설 멘트로 교체
		if (_my)
		{
			GameGUIManager.Instance.HideCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.HideCaptainYou();
		}

		// 타일 사용 시작
		InGameManager.Instance.ChangeTileLevelStart(seq);

		while (!anim.GetCurrentAnimatorStateInfo(0).IsName(_name))
			yield return null;
		while (1f >= anim.GetCurrentAnimatorStateInfo(0).normalizedTime)
			yield return null;

		// 건설 멘트 종료됨
		if (_my)
		{
			GameGUIManager.Instance.ShowCaptainMe();
		}
		else
		{
			GameGUIManager.Instance.ShowCaptainYou();
		}

		// 타일 사용 종료
		InGameManager.Instance.ChangeTileLevelEnd(seq);

		// 건물레벨에 따라 힌트 처리
		GameGUIManager.Instance.UpdateBuildingCount();

		if (null != _dele)
		{
			_dele(_my);
		}
	}

	private void OnCompletePlayed(string _name)
	{
		Debug.Log(_name);
	}

	public void Bound()
	{
		// anim is set only by Init, so this does nothing before Init.
		if( null == anim ) return;
		anim.Play("rebound", 1, 0);
	}
}
