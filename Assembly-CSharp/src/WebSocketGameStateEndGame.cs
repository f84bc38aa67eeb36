/*
 * Handles the end of a game: of all protocol types it acts only on Notice_GameResult and logs the
 * rest as unmatched. The handler copies the result into MyUserData (grade and league upgrades,
 * medals and bonus medals, rank and league summaries, currencies and BCC values) and then plays
 * the Notice_GameResult actor. Ack_Notice_GameResult then moves the manager to the Close state,
 * which stops reconnection.
 */
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;
using UnityEngine;

public class WebSocketGameStateEndGame : WebSocketGameState
{
    private static volatile WebSocketGameStateEndGame instance;

    private WebSocketGameStateEndGame() { }

    public static WebSocketGameStateEndGame Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WebSocketGameStateEndGame();
            }

            return instance;
        }
    }

    public override void Open() { }
    public override void Close() { }

    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        switch (_type)
        {
            case GameRoomProtocolType.Notice_GameResult: Handle_GameRoomServer_Notice_GameResult(ref _json); break;
            default:
                {
                    Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
                    break;
                }
        }
    }

    private void Handle_GameRoomServer_Notice_GameResult(ref string _json)
    {
        Notice_GameResult res = JsonConvert.DeserializeObject<Notice_GameResult>(_json);

        // bbupgrade gets the new rank bbid only when the grade changed, else 0, so a positive
        // chgGrade needs rankGameSummary to be present.
        if (res.chgGrade > 0)
        {
            MyUserData.instance.bbupgrade = res.rankGameSummary.bbid;
        }
        else
        {
            MyUserData.instance.bbupgrade = 0;
        }

        // The same rule applies to the league: clupgrade holds the new lg_grade or 0, and a
        // positive league_upgrade needs leagueSummary to be present.
        if (res.league_upgrade > 0)
        {
            MyUserData.instance.clupgrade = res.leagueSummary.lg_grade;
        }
        else
        {
            MyUserData.instance.clupgrade = 0;
        }

        if (res.medalinfo != null)
        {
            // The server medal info replaces the local value before the bonuses below are added,
            // so the bonuses land on the new counts.
            MyUserData.instance.srvMedal = null;
            MyUserData.instance.srvMedal = UtilEX.Clone(res.medalinfo);
        }

        if (res.mdice_bonus != null)
        {
            // Each bonus node adds its value to the matching medal counter, e.g. takenBossMedals
            // of 3 plus a boss node of 2 gives 5; nodes of other reward types are ignored.
            // srvMedal must be non-null here, either from the step above or from earlier data.
            foreach (DLL_Common.UserAssets.MoveDiceBonus.BonusNode node in res.mdice_bonus.list)
            {
                if ((int)node.type == (int)DLL_Common.Enums.RewardType.Reward_Medal_Boss)
                {
                    MyUserData.instance.srvMedal.takenBossMedals += node.value;
                }
                if ((int)node.type == (int)DLL_Common.Enums.RewardType.Reward_Medal_Combo)
                {
                    MyUserData.instance.srvMedal.combo += node.value;
                }
                if ((int)node.type == (int)DLL_Common.Enums.RewardType.Reward_Medal_Ko)
                {
                    MyUserData.instance.srvMedal.ko += node.value;
                }
            }
        }

        if (res.rankGameSummary != null)
        {
            // The bbid is compared before the summary is replaced, and a change clears srvShop;
            // with the two steps reversed the change would never be seen.
            if (MyUserData.instance.srvData.rankGameSummary.bbid != res.rankGameSummary.bbid)
            {
                MyUserData.instance.srvShop = null;
            }

            MyUserData.instance.srvData.rankGameSummary = res.rankGameSummary;
        }

        if (res.leagueSummary != null)
        {
            MyUserData.instance.srvData.leagueSummary = res.leagueSummary;
        }

        if (res.synch_fcPack != null)
        {
            // GOLD and GEM are each replaced only when the server sent them, so a missing field
            // keeps its local value.
            if (res.synch_fcPack.GOLD != null)
            {
                MyUserData.instance.srvData.fcPack.GOLD = res.synch_fcPack.GOLD;
            }

            if (res.synch_fcPack.GEM != null)
            {
                MyUserData.instance.srvData.fcPack.GEM = res.synch_fcPack.GEM;
            }
        }

        if (res.BCC != null)
        {
            // The same partial update applies to the two BCC fields.
            if (res.BCC.freeBC != null)
            {
                MyUserData.instance.srvData.BCC.freeBC = res.BCC.freeBC;
            }

            if (res.BCC.gpBC != null)
            {
                MyUserData.instance.srvData.BCC.gpBC = res.BCC.gpBC;
            }
        }

        // The actor is played last, after all the user data above has been updated.
        ActorManager.Instance.PlayActor<Notice_GameResult>("Notice_GameResult", res);
    }

    /// <summary>
    /// The _notice argument is not used. The ack only moves the manager to Close, after which
    /// Update stops reconnecting and later messages are only logged.
    /// </summary>
    public void Ack_Notice_GameResult(Notice_GameResult _notice)
    {
        ChangeState(WebSocketGameStateClose.Instance);
    }
}
