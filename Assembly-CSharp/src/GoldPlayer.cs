/*
 * Animates gold being stolen between the two players. SetStolen stores the notice and callback,
 * and PlayStolen lowers the giver's gold at once while five coin effects fly to the other side.
 * ArriveGold runs when the first coin finishes, raises the receiver's gold and fires the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_DataTables.InGames;
using DLL_DataTables.UserAssets;

public class GoldPlayer : MonoBehaviour
{
	private GameObject pre_gold;

	private SNotice_SEN_Gold_Stolen notice_stolen;

	private DeleGenericNoParam deleStolen;

	private Transform trGoldMe;

	private Transform trGoldYou;

	private void Awake()
	{
		this.pre_gold = (Resources.Load("GET_GOLD") as GameObject);
		this.trGoldMe = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Sprite_Gold_Me").transform;
		this.trGoldYou = Util.FindChildRecursive(GameGUIManager.Instance.ui, "Sprite_Gold_You").transform;
	}

	public void SetStolen(SNotice_SEN_Gold_Stolen _notice_stolen, DeleGenericNoParam _dele)
	{
		this.notice_stolen = _notice_stolen;
		this.deleStolen = _dele;
		this.PlayStolen();
	}

	private void PlayStolen()
	{
		// The giver is compared with the local account uid to choose which side loses gold and
		// which way the coins fly.
		if (this.notice_stolen.giver == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.SetGoldMeDown(this.notice_stolen.giver_post, this.notice_stolen.amount);
			base.StartCoroutine(this.GetGameGoldEffectPlay(this.trGoldMe, this.trGoldYou, new DeleGenericNoParam(this.ArriveGold)));
		}
		else
		{
			InGameManager.Instance.SetGoldYouDown(this.notice_stolen.giver_post, this.notice_stolen.amount);
			base.StartCoroutine(this.GetGameGoldEffectPlay(this.trGoldYou, this.trGoldMe, new DeleGenericNoParam(this.ArriveGold)));
		}
	}

	/// <summary>
	/// The notice is read from the field, so a SetStolen call made before the coins land changes
	/// which notice is credited; the callback is cleared after its call so it runs at most once.
	/// </summary>
	private void ArriveGold()
	{
		if (this.notice_stolen.receiver == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.SetGoldMeUp(this.notice_stolen.receiver_post, this.notice_stolen.amount);
		}
		else
		{
			InGameManager.Instance.SetGoldYouUp(this.notice_stolen.receiver_post, this.notice_stolen.amount);
		}
		if (this.deleStolen != null)
		{
			this.deleStolen();
			this.deleStolen = null;
		}
	}

	public IEnumerator GetGameGoldEffectPlay(Transform _trStart, Transform _trEnd, DeleGenericNoParam _dele)
	{
		int count = 5;
		int i = 0;
		while (i < count)
		{
			GameObject goEffect = UnityEngine.Object.Instantiate(this.pre_gold);
			goEffect.GetComponent<TestRewardAnimation>().target = _trEnd;
			// Only the first coin carries the finish callback, so the receiver is credited once
			// rather than five times.
			if (i == 0)
			{
				goEffect.GetComponent<TestRewardAnimation>().deleFinish = _dele;
			}
			else
			{
				goEffect.GetComponent<TestRewardAnimation>().deleFinish = null;
			}
			Util.AttachTransform(goEffect, _trStart);
			goEffect.transform.parent = GameGUIManager.Instance.ui.transform;
			// Toggling active re-runs OnEnable on the effect's components after it is placed under
			// the UI root; coins spawn 0.05 seconds apart.
			goEffect.SetActive(false);
			goEffect.SetActive(true);
			yield return Util.GetWaitForSeconds(0.05f);
			i++;
		}
		yield return null;
	}
}
