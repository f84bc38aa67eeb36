/*
 * Fills one win-streak reward slot from a reward row. Both the dimmed panel and the victory-stamp
 * panel get the streak threshold, the bounty and gold-multiplier labels are set, and then one of
 * the two panels is shown.
 */
using DLL_DataTables.RankGames;
using UnityEngine;

public class Controller_Frame_WinningStreak_slot : MonoBehaviour {
    public void SetItem(RankGame_WinStreak_RewardInfo _item)
    {
        Transform _dis = Util.FindChildRecursive(this.gameObject, "dis").transform;
        Transform _vic = Util.FindChildRecursive(this.gameObject, "Stamp_victory").transform;

        Util.FindChildRecursive(_dis, "Label_wins_Num").GetComponent<UILabel>().text = "" + _item.win_start;
        Util.FindChildRecursive(_vic, "Label_wins_Num").GetComponent<UILabel>().text = "" + _item.win_start;

        Transform _bounty = Util.FindChildRecursive(this.gameObject, "Reward_Bounty").transform;
        Transform _lobbyGold = Util.FindChildRecursive(this.gameObject, "Reward_LobbyGold").transform;

        Util.FindChildRecursive(_bounty, "Label_RewardNum").GetComponent<UILabel>().text = "+" + _item.bonus_BTPT;
        // F1 keeps one decimal, so 1.5 reads x1.5 and 2 reads x2.0.
        Util.FindChildRecursive(_lobbyGold, "Label_RewardNum").GetComponent<UILabel>().text = "x" + _item.bonus_Gold_multiple.ToString("F1");

        // The slot counts as reached when its threshold is at most the current streak: with
        // srt_cur 5, thresholds 3 and 5 get the stamp and 6 stays dimmed.
        if (_item.win_start <= MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.srt_cur)
        {
            _dis.gameObject.SetActive(false);
            _vic.gameObject.SetActive(true);
        }
        else
        {
            _dis.gameObject.SetActive(true);
            _vic.gameObject.SetActive(false);
        }
    }
}
