/*
 * Declares the in-game effect, entity and crew enumerations. EffectEquipType packs a group number
 * into its upper 16 bits and a sub-kind into its lower 16 bits.
 */
namespace DLL_Common.Enums.GameRoom
{
    public enum EffectCategory
    {
        none = 0,
        trap = 1,
        horse = 2,
        fort = 3
    }

    public enum EffectCreatorType
    {
        None = 0,
        Card = 1,
        Card_Captain = 2,
        Card_Crew = 3,
        Card_Ship = 4,
        EventTile = 5,
        BossBuff = 6,
        Effect = 7,
        Fortress = 8
    }

    /// <summary>
    /// The group is read as value &gt;&gt; 16 and the sub-kind as value &amp; 0xFFFF. For example,
    /// buff_def 0x0002_0001 gives group 2 and sub-kind 1, and it shares group 2 with buff_atk and
    /// dot.
    /// </summary>
    public enum EffectEquipType
    {
        none    = 0x0000_0000,
        active  = 0x0000_0001,
        trap    = 0x0001_0000,
        buff_atk= 0x0002_0000,
        buff_def= 0x0002_0001,
        dot     = 0x0002_0002,
        destroyed=0x0003_0000,
        fortshiled=0x0003_0001,
        fortbuff=0x0003_0002,
    }

    public enum EffectProgressSlotCategory
    {
        _Actvie_Common          =0,
        Equips                  =1,
        _Trap                   =2,
        Aura                    =3,
    }

    public enum EffectSkillType
    {
        Instance = 0,
        Equip = 1,
        Aura=2
    }

    public enum TurnGameEntityType
    {
        None = 0,
        Captain = 1,
        Fortress = 2
    }

    public enum eCrewTemplate
    {
        atk=0,
        fort_dn=1,
        fort_up=2,
        trap=3,
        gold=4,
        def=5,
        utill=6,
        legend=7,
        heal=8,
    }
}
