/*
 * Drives the tile battle banner. Awake builds an attack building and an attack-heal building under
 * each of the "me" and "other" roots, and sets the "battle" animator to idle. Each SetPageData
 * overload takes either a fortress-attack notice or a pop-up-cannon notice and passes a target uid
 * and a tile index to SetDisplay. SetDisplay picks the fort clip by side and colour, then switches
 * the four buildings so that the one matching the tile's type plays a colour- and level-specific
 * idle clip. Close rewinds the animator to idle, and OnCompleteAnimPage closes the page by its
 * GameObject name.
 */
using UnityEngine;

public class PageController_Ingame_Battle_Tile : PageController {

	// GameObjects.
	private Animator anim;

	public GameObject goTileAttack_Me;
	public GameObject goTileAttackHeal_Me;
	public GameObject goTileAttack_You;
	public GameObject goTileAttackHeal_You;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		Transform mTrTileAttack_Me = Util.FindChildRecursive(gameObject.transform, "Building_Root_me");
		Transform mTrTileAttack_You = Util.FindChildRecursive(gameObject.transform, "Building_Root_other");

		// Each prefab is instantiated twice, so each side has its own attack and attack-heal
		// building and they can be toggled independently.
		goTileAttack_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
		Util.AttachTransform(goTileAttack_Me, mTrTileAttack_Me);

		goTileAttackHeal_Me = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
		Util.AttachTransform(goTileAttackHeal_Me, mTrTileAttack_Me);

		goTileAttack_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atack00");
		Util.AttachTransform(goTileAttack_You, mTrTileAttack_You);

		goTileAttackHeal_You = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Building/TileBuilding_atackheal00");
		Util.AttachTransform(goTileAttackHeal_You, mTrTileAttack_You);

		// Starting "idle" at normalized time 0 gives the banner a known pose before any battle
		// clip runs.
		anim = Util.FindChildRecursive(gameObject, "battle").GetComponent<Animator>();
		anim.Play("idle", 0, 0.0f);
	}

	protected override void Open(int _pageCount) {
		PageCount = _pageCount;
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close() {
		base.Close();
		// Rewinding to idle means the next SetDisplay or PlayPage starts from the idle pose rather
		// than the end of the previous clip.
		anim.Play("idle", 0, 0.0f);
	}

	/// <summary>
	/// Sets the page data.
	/// </summary>
	/// <param name="_notice">Notice.</param>
	private void SetPageData(DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader _notice) {
		// The target's idx is the uid that SetDisplay compares with the local player's uid, and
		// the fortress's tileidx selects the TileController.
		SetDisplay(_notice.target.idx, _notice.fortress.tileidx);
	}

	private void SetPageData(DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_PopUpCannon _notice) {
		SetDisplay(_notice.who, _notice.fortidx);
	}

	private void SetDisplay(long _target, int _tileidx) {
		// If no TileController exists for the index, the method logs in red and returns, leaving
		// the animator and the buildings untouched.
		TileController mTileController = TileManager.Instance.GetTileController(_tileidx);
		if(mTileController == null) {
			Util.Log<string>("Can't Find Match TileController      tileidx : " + _tileidx.ToString(), LogOption.LOG_3, "FF0000");
			return;
		}

		string aniName = string.Empty;
		// Me.
		if(_target == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
			if(GameGUIManager.Instance.red_my_color) {
				anim.Play("battle_fort_blue", 0, 0.0f);
			}
			else {
				anim.Play("battle_fort_red", 0, 0.0f);
			}

			// Each flag block sets all four buildings and the clip name, so when more than one
			// flag is true the later block wins: heal over attack, and attack over attack-heal.
			if(mTileController.attackHealTile) {
				goTileAttack_Me.SetActive(false);
				goTileAttackHeal_Me.SetActive(false);
				goTileAttack_You.SetActive(false);
				goTileAttackHeal_You.SetActive(true);

				if(GameGUIManager.Instance.red_my_color) {
					aniName = "blue_idle_";
				} else {
					aniName = "red_idle_";
				}
				// A level of 2 appends "02", and any other level appends "01". For example, with
				// red_my_color set and an attack tile at level 2, "blue_idle_02" plays on
				// goTileAttack_You.
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttackHeal_You.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}
			if(mTileController.attackTile) {
				goTileAttack_Me.SetActive(false);
				goTileAttackHeal_Me.SetActive(false);
				goTileAttack_You.SetActive(true);
				goTileAttackHeal_You.SetActive(false);
				if(GameGUIManager.Instance.red_my_color) {
					aniName = "blue_idle_";
				}
				else {
					aniName = "red_idle_";
				}
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttack_You.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}

			if(mTileController.healTile) {
				Util.Log<string>("힐타일 임시공격 : ", LogOption.LOG_3, "FF0000");
				goTileAttack_Me.SetActive(false);
				goTileAttackHeal_Me.SetActive(false);
				goTileAttack_You.SetActive(true);
				goTileAttackHeal_You.SetActive(false);
				if(GameGUIManager.Instance.red_my_color) {
					aniName = "blue_idle_";
				}
				else {
					aniName = "red_idle_";
				}
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttack_You.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}
		}
		// Other.
		else {
			if(GameGUIManager.Instance.red_my_color) {
				anim.Play("battle_fort_red", 0, 0.0f);
			}
			else {
				anim.Play("battle_fort_blue", 0, 0.0f);
			}

			// This mirrors the local-player branch. For example, with red_my_color false and an
			// attack-heal tile at level 1, "blue_idle_01" plays on goTileAttackHeal_Me.
			if(mTileController.attackHealTile) {
				goTileAttack_Me.SetActive(false);
				goTileAttackHeal_Me.SetActive(true);
				goTileAttack_You.SetActive(false);
				goTileAttackHeal_You.SetActive(false);

				if(GameGUIManager.Instance.red_my_color) {
					aniName = "red_idle_";
				}
				else {
					aniName = "blue_idle_";
				}
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttackHeal_Me.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}
			if(mTileController.attackTile) {
				goTileAttack_Me.SetActive(true);
				goTileAttackHeal_Me.SetActive(false);
				goTileAttack_You.SetActive(false);
				goTileAttackHeal_You.SetActive(false);
				if(GameGUIManager.Instance.red_my_color) {
					aniName = "red_idle_";
				}
				else {
					aniName = "blue_idle_";
				}
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttack_Me.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}

			if(mTileController.healTile) {
				Util.Log<string>("힐타일 임시공격 : ", LogOption.LOG_3, "FF0000");
				goTileAttack_Me.SetActive(true);
				goTileAttackHeal_Me.SetActive(false);
				goTileAttack_You.SetActive(false);
				goTileAttackHeal_You.SetActive(false);
				if(GameGUIManager.Instance.red_my_color) {
					aniName = "red_idle_";
				}
				else {
					aniName = "blue_idle_";
				}
				if(mTileController.level == 2) {
					aniName = aniName + "02";
				}
				else {
					aniName = aniName + "01";
				}
				goTileAttack_Me.GetComponentInChildren<Animator>().Play(aniName, 0, 0.0f);
			}
		}
	}

	/// <summary>
	/// Plays a fort clip chosen only by colour, with no tile lookup and no building switching.
	/// </summary>
	public void PlayPage(bool _isRed) {
		if (_isRed) {
			anim.Play("battle_fort_red", 0, 0.0f);
		} else {
			anim.Play("battle_fort_blue", 0, 0.0f);
		}
	}

	/// <summary>
	/// The clip name is ignored, so any completion closes the page.
	/// </summary>
	private void OnCompleteAnimPage(string _name) {
		PageManager.Instance.ClosePage(gameObject.name);
	}
}
