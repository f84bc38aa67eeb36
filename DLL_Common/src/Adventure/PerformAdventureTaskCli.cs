namespace DLL_Common.Adventure
{
    public enum AdventureDone
    {
        clear = 1,
    }

    public enum AdventureTaked
    {
        none = 0,
        taked = 1,
    }

    public enum AdventureSlot
    {
        Last = 1,
    }

    /// <summary>
    /// 클라이언트에 내려주는 진행중인 모험(퀘스트) 하나.
    /// done은 AdventureDone, taked는 AdventureTaked, slot은 AdventureSlot 값이다.
    /// </summary>
    public class PerformAdventureTaskCli
    {
        public long ridx;
        public AdventureCategory category;
        public int curqidx;
        public int done;
        public int taked;
        public int slot;
    }

    /// <summary>
    /// 모험 갱신 묶음 - 모두 끝난 경우라 클라이언트가 읽는 항목은 없다.
    /// </summary>
    public class UpdateAdventurePacks
    {
    }
}
