/*
 * Holds the data tables as static fields, each parsed with Newtonsoft.Json from a text asset under
 * DataTable/ loaded through ObjectLoader. It also holds the frame sprite names and colours used
 * for card grades. Loading takes two calls: InitCaptionSystem loads only the language and caption
 * tables, picking the caption file by the user's language, and InitConfigData loads the others. A
 * field stays null until its Init call has run, so readers must run after it.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_DataTables;
using DLL_DataTables.UserAssets;
using DLL_DataTables.DropContainers;
using DLL_DataTables.InGames;
using DLL_DataTables.Adventure;
using DLL_DataTables.RankGames;
using DLL_DataTables.Tutorial;
using DLL_DataTables.Shops;
using DLL_DataTables.Shipyard;
using DLL_DataTables._CommonClasses;
using DLL_DataTables.Sound;
using DLL_DataTables.RoadMap;
using DLL_DataTables.Rewards;
using DLL_DataTables.League;
using DLL_DataTables.Land;
using DLL_DataTables.Cards;
using DLL_DataTables.Attendance;
using DLL_DataTables.Clients;

// 데이터 테이블: Resources/DataTable/<이름>.json
public static class ConfigData
{
	/// <summary>
	/// Frame sprite names for each card grade, from normal to legend.
	/// </summary>
	public static string Frame_Normal = "Frame_Character00";
	public static string Frame_Rare = "Frame_Character02";
	public static string Frame_Efic = "Frame_Character03";
	public static string Frame_Legend = "Frame_Character00_4star";

	/// <summary>
	/// Grade colours 1 to 4; each Dis colour is roughly half as bright, e.g. grade 2 (0.25, 0.6, 1)
	/// against (0.13, 0.32, 0.54).
	/// </summary>
	public static Color Color_Grade1 = new Color(0.85f, 0.85f, 0.85f);
	public static Color Color_Grade2 = new Color(0.25f, 0.6f, 1f);
	public static Color Color_Grade3 = new Color(0.7f, 0.35f, 1f);
	public static Color Color_Grade4 = new Color(1f, 0.65f, 0.1f);
	public static Color Color_Grade1Dis = new Color(0.45f, 0.45f, 0.45f);
	public static Color Color_Grade2Dis = new Color(0.13f, 0.32f, 0.54f);
	public static Color Color_Grade3Dis = new Color(0.38f, 0.19f, 0.54f);
	public static Color Color_Grade4Dis = new Color(0.54f, 0.35f, 0.05f);

	public static LanguageDataTable theLanguageDataTable;
	public static CaptionDataTable theCaptionDataTable;

	public static Rules_SkillEffects_DataTable theRules_SkillEffects_DataTable;
	public static CaptainCardDataTable theCaptainCardDataTable;
	public static ShipCardDataTable theShipCardDataTable;
	public static CrewCardDataTable theCrewCardDataTable;
	/// <summary>
	/// All three skill tables share the CardSkillDataTable type and differ only in the file they
	/// are read from.
	/// </summary>
	public static CardSkillDataTable theCaptainCard_Skill_Effects_DataTable;
	public static CardSkillDataTable theShipCardSkillDataTable;
	public static CardSkillDataTable theCrewCardSkillDataTable;
	public static DiceDataTable theDiceDataTable;
	public static DiceOptsClientDataTable theDiceOptsClientDataTable;
	public static TCBoxDataTable theTCBoxDataTable;
	public static BonusChestsDataTable theBonusChestsDataTable;
	public static Shop_StableProductsDataTable theShop_StableProductsDataTable;
	public static ViewAdTable theViewAdTable;
	public static LeagueTable theLeagueTable;
	public static RankGame_RankRules_DataTable theRankGame_RankRules_DataTable;
	public static RoadMapDataTable theRoadMapDataTable;
	public static BattleBoardDataTable theBattleBoardDataTable;
	public static AdventureDataTable theAdventureDataTable;
	public static AttendanceTable theAttendanceTable;
	public static TutoTable theTutoTable;
	public static SoundTable theSoundTable;
	public static ErrorCodeTable theErrorCodeTable;
	public static CaptionScriptDataTable theCaptionScriptDataTable;

	// 에셋 다운로드 전(타이틀 Awake): Resources에서 읽는다.
	public static void InitCaptionSystem()
	{
		theLanguageDataTable = Load<LanguageDataTable>("LanguageDataTable");
		// The file name ends with the user's language, e.g. language ko loads Caption_ko, so
		// MyUserData must already hold the language.
		theCaptionDataTable = Load<CaptionDataTable>("Caption_" + MyUserData.instance.language);
	}

	/// <summary>
	/// Tables load one after another. If an asset comes back null or is not a TextAsset, reading
	/// .text throws, and the tables after it stay unset.
	/// </summary>
	public static void InitConfigData()
	{
		theRules_SkillEffects_DataTable = Load<Rules_SkillEffects_DataTable>("Rules_SkillEffects_DataTable");
		theCaptainCardDataTable = Load<CaptainCardDataTable>("CaptainCardDataTable");
		theShipCardDataTable = Load<ShipCardDataTable>("ShipCardDataTable");
		theCrewCardDataTable = Load<CrewCardDataTable>("CrewCardDataTable");
		theCaptainCard_Skill_Effects_DataTable = Load<CardSkillDataTable>("CaptainCard_Skill_Effects_DataTable");
		theShipCardSkillDataTable = Load<CardSkillDataTable>("ShipCardSkillDataTable");
		theCrewCardSkillDataTable = Load<CardSkillDataTable>("CrewCardSkillDataTable");
		theDiceDataTable = Load<DiceDataTable>("DiceDataTable");
		theDiceOptsClientDataTable = Load<DiceOptsClientDataTable>("DiceOptsClientDataTable");
		theTCBoxDataTable = Load<TCBoxDataTable>("TCBoxDataTable");
		theBonusChestsDataTable = Load<BonusChestsDataTable>("BonusChestsDataTable");
		theShop_StableProductsDataTable = Load<Shop_StableProductsDataTable>("Shop_StableProductsDataTable");
		theViewAdTable = Load<ViewAdTable>("ViewAdTable");
		theLeagueTable = Load<LeagueTable>("LeagueTable");
		theRankGame_RankRules_DataTable = Load<RankGame_RankRules_DataTable>("RankGame_RankRules_DataTable");
		theRoadMapDataTable = Load<RoadMapDataTable>("RoadMapDataTable");
		theBattleBoardDataTable = Load<BattleBoardDataTable>("BattleBoardDataTable");
		theAdventureDataTable = Load<AdventureDataTable>("AdventureDataTable");
		theAttendanceTable = Load<AttendanceTable>("AttendanceTable");
		theTutoTable = Load<TutoTable>("TutoTable");
		theSoundTable = Load<SoundTable>("SoundTable");
		theErrorCodeTable = Load<ErrorCodeTable>("ErrorCodeTable");
		theCaptionScriptDataTable = Load<CaptionScriptDataTable>("CaptionScriptDataTable");
	}

	static T Load<T>(string _name)
	{
		// The name gets a DataTable/ prefix, so "LeagueTable" reads DataTable/LeagueTable, and the
		// asset's whole text is deserialized into T.
		return JsonConvert.DeserializeObject<T>((ObjectLoader.Instance.Load("DataTable/" + _name) as TextAsset).text);
	}
}
