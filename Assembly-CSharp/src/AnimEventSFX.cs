/*
 * Plays sound effects through SoundManager, either by a given ID or chosen from the local or
 * opposing captain's ID. The two captain methods read capID_Me or capID_You from GameGUIManager,
 * map it to a sound ID, then start that side's game-start talk. GameStartLoadingFadeOut restarts
 * the loading disappear state on GameManager's loading animator.
 */
using UnityEngine;

public class AnimEventSFX : MonoBehaviour
{
    public void sfx_play(string _id)
    {
        SoundManager.Instance.PlayEffect_ID(_id);
    }

    public void sfx_play_clear(string _id)
    {
        // Same behaviour as sfx_play; both pass the ID straight to PlayEffect_ID.
        SoundManager.Instance.PlayEffect_ID(_id);
    }

    public void sfx_play_captain_start_me()
    {
        // Captain IDs 1001 through 1007 each map to one sound. Any other ID plays nothing, but
        // GameStartTalk_Me still runs after the switch.
        switch( GameGUIManager.Instance.capID_Me )
        {
            case 1001:
                SoundManager.Instance.PlayEffect_ID("EF_1058");
                break;

            case 1002:
                SoundManager.Instance.PlayEffect_ID("EF_1059");
                break;

            case 1003:
                SoundManager.Instance.PlayEffect_ID("EF_1060");
                break;

            case 1004:
                SoundManager.Instance.PlayEffect_ID("EF_1061");
                break;

            case 1005:
                SoundManager.Instance.PlayEffect_ID("EF_1062");
                break;

            case 1006:
                SoundManager.Instance.PlayEffect_ID("EF_1063");
                break;

            case 1007:
                SoundManager.Instance.PlayEffect_ID("EF_1064");
                break;

            default:
                break;
        }
        GameGUIManager.Instance.GameStartTalk_Me();
    }

    public void sfx_play_captain_start_you()
    {
        // Same ID-to-sound table as the local side, read from capID_You; GameStartTalk_You runs
        // whatever the ID.
        switch (GameGUIManager.Instance.capID_You)
        {
            case 1001:
                SoundManager.Instance.PlayEffect_ID("EF_1058");
                break;

            case 1002:
                SoundManager.Instance.PlayEffect_ID("EF_1059");
                break;

            case 1003:
                SoundManager.Instance.PlayEffect_ID("EF_1060");
                break;

            case 1004:
                SoundManager.Instance.PlayEffect_ID("EF_1061");
                break;

            case 1005:
                SoundManager.Instance.PlayEffect_ID("EF_1062");
                break;

            case 1006:
                SoundManager.Instance.PlayEffect_ID("EF_1063");
                break;

            case 1007:
                SoundManager.Instance.PlayEffect_ID("EF_1064");
                break;

            default:
                break;
        }

        GameGUIManager.Instance.GameStartTalk_You();
    }

    public void GameStartLoadingFadeOut()
    {
        // Layer 0 at normalized time 0 restarts the state from its beginning, even if it is
        // already playing.
        GameManager.instance.animLoading.Play("loading_disappear", 0, 0f);
    }
}
