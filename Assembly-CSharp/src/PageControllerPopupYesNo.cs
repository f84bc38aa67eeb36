// 예/아니오/닫기 버튼이 있는 페이지
public class PageControllerPopupYesNo : PageController
{
	public virtual void OnClickYes()
	{
	}

	public virtual void OnClickNo()
	{
	}

	public virtual void OnClickClose()
	{
	}
}
