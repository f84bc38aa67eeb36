using DLL_DataTables.UserAssets;

/// <summary>
/// 배틀보드 팝업의 카드 한 장. 그림과 등급 틀은 시즌 종료 카드와 같고, 정렬을 위해 등급과 번호를 둔다.
/// </summary>
public class Controller_Popup_Battleboard_Crew : Controller_Popup_Congratuation_LeagueEnd_Card
{
	public int grade;
	public int index;

	public new void InitCard(CaptainCardDesc _card)
	{
		Set(_card);
		base.InitCard(_card);
	}

	public new void InitCard(ShipCardDesc _card)
	{
		Set(_card);
		base.InitCard(_card);
	}

	public new void InitCard(CrewCardDesc _card)
	{
		Set(_card);
		base.InitCard(_card);
	}

	private void Set(CardDesc _card)
	{
		grade = _card.grade;
		index = _card.cidx;
	}
}
