/*
 * A roll button that spins an NGUI TweenRotation while it is held, stops on release or when the
 * tween finishes, turns the final z angle into a signed value and passes it to
 * GameGUIManager.OnClickRoll. Show resets the rotation, plays the appear animation, unlocks the
 * button and starts a DOTween pass timer that drains the slider from 1 to 0. Pressing the button
 * or calling Hide kills that timer. Awake must run before Show or Lock, because it fetches the
 * collider, the tween and the animator and wires the event delegates. Locking works by disabling
 * the button's BoxCollider.
 */
using UnityEngine;
using DG.Tweening;

public class RollController : MonoBehaviour
{
    // ==============================================================================================================================
    // property =====================================================================================================================    

    private TweenRotation twrRoll = null;   // Roll 회전에 사용하는 TweenRotation 변수
    private Transform trRoll = null;        // Roll 변환 컴포넌트 변수                 
    public UIButton btRoll = null;          // Roll 버튼 참조        
    private BoxCollider btRollCOllider;     // 롤 버튼의 BoxCollider 
    private Animator anim_roll = null;      // Roll 형상 애니메이션 참조
    private GameObject goPassParticle;      // 지나갈/바닥에 닿을 별 파티클 그룹 참조

    // 패스 타이머
    private UISlider slider_pass = null;    // 타이머 슬라이더

    /// <summary>
    /// Set to 10 in Awake and changed by SetTimeout. Show reads it only when it creates the timer
    /// tween, so a change made after Show does not affect a timer that is already running.
    /// </summary>
    private float pass_time = 0;            // 패스 타이머 초
    /// <summary>
    /// Assigned in Show. Hide and OnPress kill it.
    /// </summary>
    private Tweener twPass = null;

    // 50p 점괘 설정 위치
    public Transform trDummyPass = null;

    // ==============================================================================================================================
    #region Monobehaviour    
    // Awake ==========================================        
    private void Awake()
    {
        GameObject r = ObjectLoader.Instance.MakeGO("UI/Roll");
        Util.AttachTransform(r, transform.GetChild(0));

        // Roll Controller    
        btRoll = Util.FindChildRecursive(gameObject, "Button_Roll").GetComponent<UIButton>();    // 롤 버튼 참조
        btRollCOllider = btRoll.GetComponent<BoxCollider>();                                    // 롤 버튼 콜라이더 참조
        // The line above must run first, because Lock dereferences btRollCOllider.
        Lock(false);                                                                            // 롤 버튼 사용 잠금해제

        twrRoll = GetComponentInChildren<TweenRotation>();
        trRoll = twrRoll.transform;

        // 이벤트 컴포넌트 설정
        UIEventTrigger eventTrigger = Util.FindChildRecursive(gameObject, "Button_Roll").GetComponent<UIEventTrigger>();
        // NGUI EventDelegate finds the method by its name string, so renaming OnPress, OnRelease
        // or OnFishdedRoll silently breaks the wiring.
        EventDelegate evDlg = new EventDelegate(this, "OnPress");
        // Clearing first removes any delegates already on the trigger, so only this controller
        // responds to the press.
        eventTrigger.onPress.Clear();
        eventTrigger.onPress.Add(evDlg);
        evDlg = new EventDelegate(this, "OnRelease");
        eventTrigger.onRelease.Clear();
        eventTrigger.onRelease.Add(evDlg);

        // Roll 회전 끝났을 때 함수 연결
        evDlg = new EventDelegate(this, "OnFishdedRoll");
        // Fires when the spin reaches the end of the tween while the button is still held.
        twrRoll.onFinished.Clear();
        twrRoll.onFinished.Add(evDlg);

        // Roll 형상
        anim_roll = Util.FindChildRecursive(r, "roll").GetComponent<Animator>();
        // A normalized time of 1 jumps to the last frame of disappear, so the roll starts out
        // hidden. Start repeats this.
        anim_roll.Play("disappear", 0, 1);

        // 별 파티클
        goPassParticle = Util.FindChildRecursive(gameObject, "FX_roll_spark");
        // 타이머 슬라이더
        slider_pass = Util.FindChildRecursive(gameObject, "ProgressBar_Timer").GetComponent<UISlider>();
        pass_time = 10;

        // 50p 점괘 설정 위치   
        trDummyPass = Util.FindChildRecursive(gameObject, "dummy_pass").transform;
    }
    // Use this for initialization
    void Start()
    {
        anim_roll.Play("disappear", 0, 1);
    }

    #endregion
    // public functions ==============================================================================================================
    #region public function

    // 타이머 초 설정
    public void SetTimeout(int _sec)
    {
        pass_time = _sec;
    }

    // 1Image 튜토리얼 세팅 - disable
    public void SetTutorial1()
    {
        Util.FindChildRecursive(gameObject, "timer_dummy").SetActive(false);
        Util.FindChildRecursive(gameObject, "Label_Low").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Hight").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_shadow").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_shadow").GetComponent<UILabel>().enabled = false;
    }

    // 2Image 튜토리얼 세팅 - disable
    public void SetTutorial2()
    {
        Util.FindChildRecursive(gameObject, "Label_Low").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Hight").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_Low_shadow").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_Bottom").GetComponent<UILabel>().enabled = false;
        Util.FindChildRecursive(gameObject, "Label_High_shadow").GetComponent<UILabel>().enabled = false;
    }

    // 보여주기
    public void Show()
    {
        goPassParticle.SetActive(true);

        // Snaps the displayed rotation back to the tween's start angle before the roll appears.
        twrRoll.value = Quaternion.Euler(twrRoll.from);
        anim_roll.Play("appear", 0, 0);
        Lock(false);

        slider_pass.value = 1.0f;
        // Interpolates linearly from 1 to 0 over pass_time seconds and feeds each value to
        // DoingPassTimer. For example, with pass_time 10 the slider shows 0.75 after 2.5 s.
        twPass = DOVirtual.Float(1.0f, 0, pass_time, DoingPassTimer).SetEase(Ease.Linear);
        twPass.OnComplete(OnPassTimeout);        

        // ==================================== Sound ====================================
        SoundManager.Instance.PlayEffectTimer_On("EF_14");        
    }

    // Pass 시간 타이머
    void DoingPassTimer(float _value) {
        slider_pass.value = _value;
    }
    void OnPassTimeout() {
    }

    // 숨기기
    public void Hide()
    {
        twPass.Kill(false);
        Lock(true);
        twrRoll.enabled = false;

        // Restarts disappear only if it is not already the current state, so a repeated Hide does
        // not replay it from frame 0.
        if (!anim_roll.GetCurrentAnimatorStateInfo(0).IsName("disappear"))
        {
            anim_roll.Play("disappear", 0, 0);
        }

        // ==================================== Sound ====================================
        SoundManager.Instance.PlayEffectTimer_Off();        
    }

    // 스킬 Roll 보여주기 ==========================================  
    public void ShowSkillRoll()
    {
    }

    // 스킬 Roll 숨기기 ==========================================  
    public void HideSkillRoll()
    {
    }
    
    // lock functions * ===============================================================================================================

    // 롤 버튼 잠금 설정
    public void Lock(bool onOff)
    {        
        // With the collider off, NGUI cannot hit the button, so Lock(true) blocks input and
        // Lock(false) restores it.
        btRollCOllider.enabled = !onOff;
    }

    #endregion
    // inner functions ===============================================================================================================
    #region inner function
    // when roll was fished ==========================================
    void OnFishdedRoll()
    {
        // Disabling the tween here makes the early return in OnRelease fire, so a roll that
        // finishes on its own is reported only once.
        Lock(true);
        twrRoll.enabled = false;

        // eulerAngles.z is in the range 0 to 360.
        float roll = trRoll.localRotation.eulerAngles.z;

        // Converts to a signed range from -180 to 180. For example, 350 becomes -10, while 30
        // stays 30.
        if (roll > 180f)
            roll -= 360f;

        // A positive angle plays the low animation on layer 1. Zero or a negative angle plays the
        // high one. So 30 gives low and -10 gives high.
        if (roll > 0)
        {
            anim_roll.Play("ingame_roll_btn_low", 1, 0);
        }
        else
        {
            anim_roll.Play("ingame_roll_btn_high", 1, 0);
        }

        GameGUIManager.Instance.OnClickRoll(roll);
    }

    // when roll Reset
    void Reset()
    {
        // Puts the tween back at its start so the next PlayForward spins from the from value.
        twrRoll.ResetToBeginning();
    }

    #endregion
    // event functions ===============================================================================================================
    #region event functions

    // when roll was pressed (UI button)
    public void OnPress()
    {
        // The reset must come before enabling, otherwise a second press would resume from where
        // the last spin stopped.
        Reset();
        twrRoll.enabled = true;
        twrRoll.PlayForward();

        // Hidden on press and turned back on by Show.
        goPassParticle.SetActive(false);

        // The pass timer stops as soon as the player presses the button.
        twPass.Kill(false);

        // ==================================== Sound ====================================
        SoundManager.Instance.PlayEffect_ID("EF_13", false);
    }

    // when roll was released (UI button)
    public void OnRelease()
    {
        // The tween is already disabled if OnFishdedRoll or Hide ran, so returning here keeps a
        // roll from being reported twice for one press.
        if (twrRoll.enabled == false)
            return;

        Lock(true);
        twrRoll.enabled = false;

        // Uses the same signed-angle mapping as OnFishdedRoll, so the result depends only on where
        // the spin stopped, not on how it ended.
        float roll = trRoll.localRotation.eulerAngles.z;

        if (roll > 180f)
            roll -= 360f;

        if (roll > 0)
        {
            anim_roll.Play("ingame_roll_btn_low", 1, 0);
        }
        else
        {
            anim_roll.Play("ingame_roll_btn_high", 1, 0);
        }

        GameGUIManager.Instance.OnClickRoll(roll);
    }
    #endregion
    // ===============================================================================================================================
}
