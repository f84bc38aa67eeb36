/*
 * Fills one mail row from a MailBoxArticle, and when its receive button is pressed, sends the row
 * itself to the owning mailbox page by SendMessage, so SetMail must run before any click.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 우편함 한 줄: 보낸 이, 내용(캡션 키와 값들), 남은 시간, 보상 수. 받기를 누르면 우편함 페이지로 넘긴다.
/// </summary>
public class MailController : MonoBehaviour
{
	public MailBoxArticle mail;

	private PageController_Lobby_Popup_Mailbox page;

	public void SetMail(MailBoxArticle _mail, PageController_Lobby_Popup_Mailbox _page)
	{
		mail = _mail;
		page = _page;

		string msg = string.Empty;
		// The custom message is JSON holding a caption key and its format values; without it the
		// message label stays empty.
		if (!string.IsNullOrEmpty(_mail.custommsg))
		{
			MailCustomMsg custom = JsonConvert.DeserializeObject<MailCustomMsg>(_mail.custommsg);
			msg = string.Format(Util.GetCaption(custom.caption), custom.values.ToArray());
		}

		SetLabel("Label_Sender", _mail.sender);
		SetLabel("Label_Message", msg);
		SetLabel("Label_Time", Util.GetStringTimerUnit_Day(_mail.remainsec));
		// Reward types below the captain card value show v1 as the count, and the rest show v2.
		SetLabel("Label_Num", (_mail.itm.type < (int)RewardType.Reward_ITM_CaptainCard ? _mail.itm.v1 : _mail.itm.v2).ToString("N0"));

		UIButton button = Util.FindChildRecursive(gameObject, "Button_Receive").GetComponent<UIButton>();
		button.onClick.Clear();
		button.onClick.Add(new EventDelegate(this, "OnClickReceive"));
	}

	private void SetLabel(string _name, string _text)
	{
		Util.FindChildRecursive(gameObject, _name).GetComponent<UILabel>().text = _text;
	}

	private void OnClickReceive()
	{
		page.SendMessage("OnClickReceiveMail", this, SendMessageOptions.DontRequireReceiver);
	}
}
