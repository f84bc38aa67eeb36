/*
 * Shows the combo count popup from a FortressComboInfo. SetPageData writes the count to the blue
 * and red labels and plays the blue clip if the local player owns the combo, or the red one
 * otherwise. At three or more combos it also sets both players' emotions. The page closes itself
 * when either appear clip is reported to OnCompleteAnimPage, and Close resets the animator to the
 * blue idle state.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Enums;

public class PageController_Ingame_Ingame_Combo : PageController
{
    Animator anim;

    UILabel lbComboBlue;
    UILabel lbComboRed;

    private SetResolution_Particle resolution;

    protected override void Awake()
    {
        base.Awake();

        anim = GetComponentInChildren<Animator>();
        // Each side has its own Label_Num under a Blue or Red parent. Each label's first child
        // label is given the same text in SetPageData.
        lbComboBlue = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Blue"), "Label_Num").GetComponent<UILabel>();
        lbComboRed = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Red"), "Label_Num").GetComponent<UILabel>();

        resolution = GetComponentInChildren<SetResolution_Particle>(true);
    }

    protected override void Open(int _pageCount)
    {
        PageCount = _pageCount;
    }

    public override void Close()
    {
        base.Close();
        // Resets the animator to the idle state after closing so the next appear clip starts from
        // a known state.
        anim.Play("combo_appear_blue_idle", 0, 0);
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    void SetDisplay()
    {
    }

    void SetPageData(FortressComboInfo combo)
    {
        string strCount = combo.combo.ToString();
        lbComboBlue.text = strCount;
        lbComboRed.text = strCount;
        lbComboBlue.transform.GetChild(0).GetComponent<UILabel>().text = strCount;
        lbComboRed.transform.GetChild(0).GetComponent<UILabel>().text = strCount;

		if (combo.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            resolution.SetResolutionParticle();
            anim.Play("combo_appear_blue", 0, 0);
            // Emotions change only from three combos upward: the combo owner's captain gets joy
            // and the other captain gets fluster.
            if (combo.combo > 2)
            {
                InGameManager.Instance.SetEmotion_Me(Emotion.joy);
                InGameManager.Instance.SetEmotion_Other(Emotion.fluster);
            }
        }
        else
        {
            resolution.SetResolutionParticle();
            anim.Play("combo_appear_red", 0, 0);
            if (combo.combo > 2)
            {
                InGameManager.Instance.SetEmotion_Me(Emotion.fluster);
                InGameManager.Instance.SetEmotion_Other(Emotion.joy);
            }
        }

        SoundManager.Instance.PlayEffect_ID("EF_21", false);
    }

    public void OnClickClose()
    {
    }


    private void OnCompleteAnimPage(string _name)
    {
        // Either appear clip finishing closes the page; any other name is ignored.
        if (_name.Equals("combo_appear_blue"))
        {
            PageManager.Instance.ClosePage(gameObject.name);
            return;
        }


        if (_name.Equals("combo_appear_red"))
        {
            PageManager.Instance.ClosePage(gameObject.name);
            return;
        }
    }
}
