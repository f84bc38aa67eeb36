/*
 * Fills a ship skill cut-in from either a skill-use notice or a warp-move notice. Both look up the
 * ship card by index, show its skill caption and portrait, and play the ship_skill animation and
 * sound; the page closes when that animation completes.
 */
using System;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables.UserAssets;
using UnityEngine;

public class PageController_Ingame_Skill_Ship : PageController
{
	private Animator anim;
	private UILabel lbSkill;
	private UITexture txShip;

	protected override void Awake()
	{
		base.Awake();
		anim = base.GetComponentInChildren<Animator>();
		lbSkill = Util.FindChildRecursive(base.gameObject, "Label_ShipSkill").GetComponent<UILabel>();
		txShip = Util.FindChildRecursive(base.gameObject, "Texture_Ship").GetComponent<UITexture>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
	}

	public override void PageRefresh(string _name)
	{
	}

	private void SetPageData(Notice_UsingSkill _notice)
	{
		int cidx = _notice.cidx;
		string text = string.Empty;
		ShipCardDesc shipCardDesc = ConfigData.theShipCardDataTable.card_list.Find((ShipCardDesc p) => p.cidx == cidx);
		// A missing card leaves the label empty while the portrait and animation still play.
		if (shipCardDesc != null)
		{
			text = Util.GetCaption(shipCardDesc.c_skill_name);
		}
		// The portrait asset name is built from the index, e.g. cidx 5 loads ship_5_portrait from
		// the portrait group.
		txShip.mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + cidx + "_portrait") as Texture;
		lbSkill.text = text;
		anim.Play("ship_skill", 0, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_108");
	}

	private void SetPageData(Notice_WarpMovingAtOnce _notice)
	{
		int cidx = _notice.cidx;
		string text = string.Empty;
		// Same lookup as the skill-use overload; only the notice type differs.
		ShipCardDesc shipCardDesc = ConfigData.theShipCardDataTable.card_list.Find((ShipCardDesc p) => p.cidx == cidx);
		if (shipCardDesc != null)
		{
			text = Util.GetCaption(shipCardDesc.c_skill_name);
		}
		txShip.mainTexture = ObjectLoader.Instance.Load("portrait", "ship_" + cidx + "_portrait") as Texture;
		lbSkill.text = text;
		anim.Play("ship_skill", 0, 0f);
		SoundManager.Instance.PlayEffect_ID("EF_108");
	}

	public void OnClickClose()
	{
	}

	private void OnCompleteAnimPage(string _name)
	{
		if (_name.Equals("ship_skill"))
		{
			PageManager.Instance.ClosePage(base.gameObject.name);
		}
	}
}
