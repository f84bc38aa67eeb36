/*
 * A plain MonoBehaviour popup that OpenPage shows and OK hides by deactivating itself; Cancel
 * calls Request_Tutorial_Skip on WebSocketGameStateTurnMy and leaves the popup shown.
 */
using UnityEngine;

public class PageController_Ingame_Tutorial_End : MonoBehaviour
{
	private void Awake()
	{
		EventDelegate item = new EventDelegate(this, "OnClickClose");
		Util.FindChildRecursive(base.gameObject, "Button_OK").GetComponent<UIButton>().onClick.Add(item);
		item = new EventDelegate(this, "OnClickSkipTutorial");
		Util.FindChildRecursive(base.gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(item);
	}

	public void OpenPage()
	{
		base.gameObject.SetActive(value: true);
	}

	public void OnClickClose()
	{
		base.gameObject.SetActive(value: false);
	}

	private void OnClickSkipTutorial()
	{
		WebSocketGameStateTurnMy.Instance.Request_Tutorial_Skip();
	}
}
