/*
 * Keeps the health labels and bars for the local player, the opponent and a boss in step with the
 * health values in InGameManager. Awake looks up every label, slider and the shared Animator by
 * child name under the game UI. Each refresh sets the label to the new value at once and then
 * tweens the bar from the old label value. The Down and Up methods also show a pop-up number, play
 * an animation state and a sound. Callbacks passed in are stored and run once by the matching
 * OnAnim method.
 */
using UnityEngine;
using DG.Tweening;

public class HealthPlayer : MonoBehaviour
{
    private GameObject ui;
    private UILabel myLabel, yourLabel, bossLabel;
    private Animator anim;
    private UILabel myHealthDown, myHealthUp, yourHealthDown, yourHealthUp;
    private UISlider mySlider, yourSlider, bossSlider;
    private Tweener tw;
    
    private float myMaxHealth;
    private float yourMaxHealth;
    private DeleGenericNoParam deleCompleteMeDown, deleCompletMeUp, deleCompleteYouDown, deleCompleteYouUp;
    void Awake()
    {
        // GameGUIManager.Instance.ui must already be set when this component wakes, or every
        // lookup below fails.
        ui = GameGUIManager.Instance.ui;
        Transform myTransform = Util.FindChildRecursive(ui, "me").transform;
        Transform yourTransform = Util.FindChildRecursive(ui, "other").transform;
        Transform bossTransform = Util.FindChildRecursive(ui, "boss").transform;
        myLabel = Util.FindChildRecursive(myTransform, "Label_HP").GetComponent<UILabel>();
        yourLabel = Util.FindChildRecursive(yourTransform, "Label_HP").GetComponent<UILabel>();
        bossLabel = Util.FindChildRecursive(bossTransform, "Label_HP").GetComponent<UILabel>();

        anim = Util.FindChildRecursive(ui, "Ingame_Player").GetComponent<Animator>();
        myHealthDown = Util.FindChildRecursive(myTransform, "Label_HP_down").GetComponent<UILabel>();
        myHealthUp = Util.FindChildRecursive(myTransform, "Label_HP_UP").GetComponent<UILabel>();
        yourHealthDown = Util.FindChildRecursive(yourTransform, "Label_HP_down").GetComponent<UILabel>();
        yourHealthUp = Util.FindChildRecursive(yourTransform, "Label_HP_up").GetComponent<UILabel>();

        mySlider = Util.FindChildRecursive(myTransform, "Progress Bar").GetComponent<UISlider>();
        yourSlider = Util.FindChildRecursive(yourTransform, "Progress Bar").GetComponent<UISlider>();
        bossSlider = Util.FindChildRecursive(bossTransform, "Progress Bar").GetComponent<UISlider>();
        // The boss bar starts visible and stays that way until HideHealthBoss switches it off.
        bossSlider.gameObject.SetActive(true);
    }
    /// <summary>
    /// Must run before any bar update, because the slider callbacks divide by these maxima to get a
    /// 0–1 fill.
    /// </summary>
    public void Init(int _myMaxHealth, int _yourHealth)
    {
        myMaxHealth = _myMaxHealth;
        yourMaxHealth = _yourHealth;
    }
    public void SetHealth()
    {
        SetHealthMe();
        SetHealthYou();
        SetHealthBoss();
    }
    public void SetHealthMe()
    {
        // The old value comes from the label text, so the label must hold a plain integer or
        // int.Parse throws.
        int start = int.Parse(myLabel.text);
        int end = InGameManager.Instance.myHealth;
        // Negative health is clamped so the label and bar never drop below zero. For example, -5
        // becomes 0.
        if (end <= 0)
        {
            end = 0;
        }
        myLabel.text = end.ToString();
        // Tweens the displayed value linearly over 0.3 s. With a label of "80", a new health of 50
        // and a max of 100, the bar slides from 0.8 to 0.5.
        Tweener t = DOVirtual.Float(start, end, 0.3f, OnUpdateSliderMe);
        t.SetEase(Ease.Linear);
    }
    private void OnUpdateSliderMe(float _value)
    {
        mySlider.value = _value / myMaxHealth;
    }
    public void SetHealthYou()
    {
        int start = int.Parse(yourLabel.text);
        int end = InGameManager.Instance.yourHealth;
        if (end <= 0)
        {
            end = 0;
        }
        yourLabel.text = end.ToString();
        Tweener t = DOVirtual.Float(start, end, 0.3f, OnUpdateSliderYou);
        t.SetEase(Ease.Linear);
    }
    private void OnUpdateSliderYou(float _value)
    {
        yourSlider.value = _value / yourMaxHealth;
    }
    public void SetHealthBoss()
    {
        int start = int.Parse(bossLabel.text);
        int end = InGameManager.Instance.bossHealth;
        if (end <= 0)
        {
            end = 0;
        }
        bossLabel.text = end.ToString();
        Tweener t = DOVirtual.Float(start, end, 0.3f, OnUpdateSliderBoss);
        t.SetEase(Ease.Linear);
    }
    public void HideHealthBoss()
    {
        bossSlider.gameObject.SetActive(false);
    }
    private void OnUpdateSliderBoss(float _value)
    {
        // The boss maximum is read from InGameManager on every tween step rather than set through
        // Init.
        bossSlider.value = _value / InGameManager.Instance.bossMaxHealth;
    }
    public void SetMaxHealthMe(int _value)
    {
    }
    public void SetMaxHealthYou(int _value)
    {
    }
    public void SetMaxHealthBoss(int _value)
    {
    }
    /// <summary>
    /// The callback is stored before the animation starts, so OnAnim_hp_down_Player can run it
    /// afterwards.
    /// </summary>
    public void SetHealthMeDown(int _value, DeleGenericNoParam _dele)
    {
        SetHealthMe();
        deleCompleteMeDown = _dele;
        myHealthDown.text = _value.ToString();
        // Restarts the state on layer 3 from normalized time 0, so a repeated hit replays the
        // pop-up from the beginning.
        anim.Play("ingame_hp_down_me", 3, 0f);
        SoundManager.Instance.PlayEffect_ID("EF_31", false);
    }
    /// <summary>
    /// Refreshes the bar again and runs the stored callback, then clears it so a second call does
    /// nothing.
    /// </summary>
    public void OnAnim_hp_down_Player()
    {
        SetHealthMe();
        if (deleCompleteMeDown != null)
        {
            deleCompleteMeDown();
            deleCompleteMeDown = null;
        }
    }
    public void SetHealthMeUp(int _value)
    {
        SetHealthMe();
        myHealthUp.text = _value.ToString();
        anim.Play("ingame_hp_up_me", 3, 0f);
        SoundManager.Instance.PlayEffect_ID("EF_30", false);
    }
    public void OnAnim_hp_up_Player()
    {
        SetHealthMe();
    }
    /// <summary>
    /// Runs deleCompletMeUp once if it is set, then clears it.
    /// </summary>
    public void Complete_hp_up()
    {
        if (deleCompletMeUp != null)
        {
            deleCompletMeUp();
            deleCompletMeUp = null;
        }
    }
    public void SetHealthYouDown(int _value, DeleGenericNoParam _dele)
    {
        SetHealthYou();
        deleCompleteYouDown = _dele;
        yourHealthDown.text = _value.ToString();
        anim.Play("ingame_hp_down_ohter", 3, 0f);
        SoundManager.Instance.PlayEffect_ID("EF_31", false);
    }
    public void OnAnim_hp_down_you_Player()
    {
        SetHealthYou();
        if (deleCompleteYouDown != null)
        {
            deleCompleteYouDown();
            deleCompleteYouDown = null;
        }
    }
    /// <summary>
    /// This path plays its state on layer 0, while the other pop-ups use layer 3.
    /// </summary>
    public void SetHealthYouUp(int _value, DeleGenericNoParam _dele)
    {
        SetHealthYou();
        deleCompleteYouUp = _dele;
        yourHealthUp.text = _value.ToString();
        anim.Play("ingame_hp_up_ohter", 0, 0f);
        SoundManager.Instance.PlayEffect_ID("EF_30", false);
    }
    /// <summary>
    /// Runs the callback stored by SetHealthYouUp once, then clears it.
    /// </summary>
    public void OnAnim_hp_up_you_Player()
    {
        SetHealthYou();
        if (deleCompleteYouUp != null)
        {
            deleCompleteYouUp();
            deleCompleteYouUp = null;
        }
    }
}
