/*
 * Moves one captain piece on the board with DOTween tweens between tile positions taken from
 * TileManager. Animation states play on layer 0 for the body, 1 for emotions, 2 for hit and heal
 * numbers, and 3 for the red or blue colour. A move of several tiles chains one tween per tile
 * through Step. Warp, fall and finishing blow wait on the body state in a coroutine before calling
 * back. nowTileIndex is kept in step with every move, warp, kick and direct placement.
 */
using System.Collections;
using DG.Tweening;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using UnityEngine;

// 캡틴 감정 표현
public enum Emotion
{
	joy,
	fluster,
	sarcasm,
	disappointment,
	win,
	decision_lose,
}

/// <summary>
/// 보드 위의 캡틴(말). 타일을 한 칸씩 앞으로 가며, 길 끝에서 0번 타일로 넘어간다.
/// 모션은 레이어 0(몸), 1(감정), 2(숫자 라벨)에서 틀고, 몸 모션이 끝나면 다음으로 넘어간다.
/// </summary>
public class HorseController : MonoBehaviour
{
	public int cap;
	public int nowTileIndex;
	public Transform modelTran;

	private Animator anim;
	/// <summary>
	/// x shift applied to every tile position this piece uses.
	/// </summary>
	private float offset;
	/// <summary>
	/// Set to true by Move and back to false by InitMoved.
	/// </summary>
	private bool moved;
	private GameObject goTitle;
	private GameObject goTurn;
	private UILabel lbHit;
	private UILabel lbHeal;

	/// <summary>
	/// Tiles still to go in the current Move, and the tile it ends on.
	/// </summary>
	private int steps;
	private int goal;
	private CompleteSubNotification deleMove;
	private DeleGenericNoParam deleWarp;

	private void Awake()
	{
		anim = GetComponentInChildren<Animator>();
		modelTran = Util.FindChildRecursive(transform, "Model");
		goTitle = Util.FindChildRecursive(gameObject, "Title_Me");
		goTurn = Util.FindChildRecursive(gameObject, "Turn");
		lbHit = Util.FindChildRecursive(gameObject, "Label_Hit").GetComponent<UILabel>();
		lbHeal = Util.FindChildRecursive(gameObject, "Label_Heal").GetComponent<UILabel>();
	}

	// 두 캡틴이 한 타일에 겹치지 않도록 타일 안에서 x 로 비켜 선다.
	public void SetTilesTran(float _offset)
	{
		offset = _offset;
	}

	public void SetIcon(bool _my, int _cap, bool _red)
	{
		cap = _cap;
		GameObject model = ObjectLoader.Instance.MakeGO("UI/Ingame/Unit/Captain/Spine/Captain_" + _cap);
		Util.AttachTransform(model, modelTran);
		// Layer 3 carries the red or blue team colour.
		anim.Play(_red ? "red" : "blue", 3, 0f);
		goTitle.SetActive(_my);
	}

	// 타일 위 자리(말의 부모 기준)
	public Vector3 GetTilePos(int _tileidx)
	{
		// The tile transform is converted into the parent's local space, then shifted by offset
		// along x.
		return Util.GetPosGoalLocal(TileManager.Instance.GetTileTransform(_tileidx), transform.parent) + new Vector3(offset, 0f, 0f);
	}

	private void Play(string _state, DeleGenericNoParam _then)
	{
		anim.Play(_state, 0, 0f);
		StartCoroutine(WaitPlay(_state, _then));
	}

	private IEnumerator WaitPlay(string _state, DeleGenericNoParam _then)
	{
		do
		{
			yield return null;
		}
		while (anim.GetCurrentAnimatorStateInfo(0).IsName(_state) && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

		Done(_then);
	}

	private void Done(DeleGenericNoParam _dele)
	{
		if (_dele != null)
			_dele();
	}

	private void MoveTo(Vector3 _pos, DeleGenericNoParam _dele)
	{
		anim.Play("move", 0, 0f);
		// Every MoveTo takes 0.3 seconds at constant speed and returns to idle before calling
		// back.
		transform.DOLocalMove(_pos, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
		{
			anim.Play("idle", 0, 0f);
			Done(_dele);
		});
	}

	#region 이동

	public void Move(int _tile, CompleteSubNotification _dele)
	{
		moved = true;
		// The ring has GetTileCount() - 1 tiles, and the double modulo keeps steps from 0 up to
		// ring - 1. E.g. with 21 tiles the ring is 20, and going from 18 to 3 gives ((3 - 18) % 20
		// + 20) % 20 = 5 steps: 19, 0, 1, 2, 3. A move to the same tile gives 0 steps, and the
		// callback fires at once.
		int ring = TileManager.Instance.GetTileCount() - 1;
		steps = ((_tile - nowTileIndex) % ring + ring) % ring;
		goal = _tile;
		deleMove = _dele;
		Step();
	}

	// 한 칸씩: 길의 마지막 타일 다음은 0번(출발) 타일
	private void Step()
	{
		// Tests before decrementing, so at 0 the piece settles on goal, plays idle and calls
		// deleMove, which must not be null.
		if (steps-- < 1)
		{
			nowTileIndex = goal;
			anim.Play("idle", 0, 0f);
			deleMove();
			return;
		}
		// After the last ring tile, the piece wraps to tile 0.
		nowTileIndex = (nowTileIndex + 1) % (TileManager.Instance.GetTileCount() - 1);
		anim.Play("move", 0, 0f);
		// Each tile takes 0.2 seconds, and the tween's completion calls Step again for the next
		// tile.
		transform.DOLocalMove(GetTilePos(nowTileIndex), 0.2f).SetEase(Ease.Linear).OnComplete(Step);
	}

	public void SetDirectMoveTile(int _index)
	{
		SetDirectMovePos(_index, GetTilePos(_index));
	}

	public void SetDirectMoveTile_Reconnect(int _index)
	{
		SetDirectMoveTile(_index);
		Show();
		anim.Play("idle", 0, 0f);
	}

	public void SetDirectMovePos(int _tidx, Vector3 _pos)
	{
		nowTileIndex = _tidx;
		transform.localPosition = _pos;
	}

	// 캡틴 전투: 두 캡틴이 타일 가운데로 모인다.
	public void MoveCaptainFight(DeleGenericNoParam _dele, bool _me)
	{
		// Ends at the tile centre plus half the offset, e.g. an offset of 40 stands at +20 instead
		// of +40.
		MoveTo(GetTilePos(nowTileIndex) - new Vector3(offset / 2f, 0f, 0f), _dele);
	}

	public void MoveBoss(DeleGenericNoParam _dele)
	{
		// nowTileIndex is left unchanged, so MoveEnter returns the piece to its own tile
		// afterwards.
		MoveTo(GetTilePos(TileManager.Instance.GetMiddleSeq()), _dele);
	}

	// 보스전 뒤 제 타일로 돌아온다.
	public void MoveEnter(DeleGenericNoParam _dele)
	{
		MoveTo(GetTilePos(nowTileIndex), _dele);
	}

	public void Kicked(int _fromTile, int _toTile, DeleGenericNoParam _dele)
	{
		// nowTileIndex changes before the tween, so a later Move counts from the tile the piece
		// was kicked to.
		nowTileIndex = _toTile;
		MoveTo(GetTilePos(_toTile), _dele);
	}

	public void WarpStart(DeleGenericNoParam _dele)
	{
		deleWarp = _dele;
		// The caller's callback is held in deleWarp until the warp_start state ends.
		Play("warp_start", CompleteWarpStart_Horse);
	}

	public void CompleteWarpStart_Horse()
	{
		DeleGenericNoParam dele = deleWarp;
		// Cleared before the call, so each stored callback runs at most once.
		deleWarp = null;
		Done(dele);
	}

	public void WarpArrive(int _totile, DeleGenericNoParam _dele)
	{
		deleWarp = _dele;
		// Placed on the destination at once, before the arrive motion plays.
		SetDirectMoveTile(_totile);
		Play("warp_arrive", CompleteWarpArrive_Horse);
	}

	public void CompleteWarpArrive_Horse()
	{
		// Arrival releases deleWarp in the same way as the start does.
		CompleteWarpStart_Horse();
	}

	public bool IsMoved()
	{
		return moved;
	}

	public void InitMoved()
	{
		moved = false;
		Show();
	}

	public void InitInRunningGame()
	{
		Show();
		anim.Play("idle", 0, 0f);
		Emotion_Idle();
	}

	#endregion

	#region 보이기

	public void Show()
	{
		modelTran.gameObject.SetActive(true);
	}

	public void Hide()
	{
		modelTran.gameObject.SetActive(false);
	}

	public void ShowMeTitle()
	{
		goTitle.SetActive(true);
	}

	public void HideMeTitle()
	{
		goTitle.SetActive(false);
	}

	public void SetTurn(bool _turn)
	{
		goTurn.SetActive(_turn);
	}

	public void Start_Idle()
	{
		anim.Play("start_idle", 0, 0f);
	}

	public void Start_Scale()
	{
		anim.Play("start_scale", 0, 0f);
	}

	public void Start_Fall()
	{
		// When the fall ends, GameGUIManager is notified by SendMessage; a missing receiver is
		// allowed.
		Play("start_fall", () => GameGUIManager.Instance.SendMessage("OnCompleteCaptainFall", SendMessageOptions.DontRequireReceiver));
	}

	public void Start_Fall_Idle()
	{
		// Jumps to the last frame of the fall without playing it.
		anim.Play("start_fall", 0, 1f);
	}

	public void StartTalk()
	{
		anim.Play("talk", 1, 0f);
	}

	#endregion

	#region 피격, 회복, 골드

	public void PlayHit()
	{
		anim.Play("hit", 0, 0f);
	}

	public void PlayHit(string _effectName, DeleGenericNoParam _dele, bool playHit)
	{
		if (playHit)
			PlayHit();
		// The callback runs when the effect finishes, whether or not the hit motion plays.
		Util.ShowSkillEffect(_effectName, modelTran, 60, _dele);
	}

	public void PlayHit(string _effectName, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit)
	{
		// Wraps the notice into a no-argument callback so the base overload can deliver it.
		PlayHit(_effectName, () => _dele(_notice), playHit);
	}

	public void PlayHeal()
	{
		anim.Play("heal", 0, 0f);
	}

	public void PlayGoldUp()
	{
		anim.Play("gold_up", 0, 0f);
	}

	public void PlayGoldDown()
	{
		anim.Play("gold_down", 0, 0f);
	}

	public void PlayLabel_Hit(int _value)
	{
		// Prefixes a minus sign, e.g. 12 shows "-12"; heal uses "+" in the same way.
		lbHit.text = "-" + _value;
		anim.Play("label_hit", 2, 0f);
	}

	public void PlayLabel_Heal(int _value)
	{
		lbHeal.text = "+" + _value;
		anim.Play("label_heal", 2, 0f);
	}

	#endregion

	#region 감정

	public void Emotion_Joy() { anim.Play("emotion_joy", 1, 0f); }

	public void Emotion_Fluster() { anim.Play("emotion_fluster", 1, 0f); }

	public void Emotion_Sarcasm() { anim.Play("emotion_sarcasm", 1, 0f); }

	public void Emotion_Disappointment() { anim.Play("emotion_disappointment", 1, 0f); }

	public void Emotion_Win() { anim.Play("emotion_win", 1, 0f); }

	public void Emotion_DecisionLose() { anim.Play("emotion_decision_lose", 1, 0f); }

	public void Emotion_KoLose() { anim.Play("emotion_ko_lose", 1, 0f); }

	// 상대가 고르는 중(시간이 얼마 안 남으면 빨강)
	public void Emotion_Select() { anim.Play("emotion_select", 1, 0f); }

	public void Emotion_Select_Red() { anim.Play("emotion_select_red", 1, 0f); }

	public void Emotion_Idle() { anim.Play("emotion_idle", 1, 0f); }

	#endregion

	#region 게임 끝

	// 진 캡틴이 이긴 캡틴(_cap)의 마무리 일격을 맞는다.
	public void FinshedBlow(int _cap)
	{
		Play("ko", null);
		// ko plays with no callback; the finish notice comes when the effect ends.
		Util.ShowSkillEffect("FX_finish_blow_" + _cap, modelTran, 60, () => GameGUIManager.Instance.SendMessage("OnCompleteFinishBlow", SendMessageOptions.DontRequireReceiver));
	}

	public void FinshedBlow_Skip(int _cap)
	{
		anim.Play("ko", 0, 1f);
	}

	public void WinnerHIde()
	{
		anim.Play("winner_hide", 0, 0f);
	}

	public void WinnerHIde_Skip()
	{
		// Jumps to the last frame and also hides the model, which the non-skip version leaves
		// visible.
		anim.Play("winner_hide", 0, 1f);
		Hide();
	}

	#endregion
}
