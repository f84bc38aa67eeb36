/*
 * Plays the boss standing on the middle tile. SetBoss must run first: it finds the boss and
 * speech-bubble animators, both comment labels and the medal effect under the center tile.
 * BossKill plays the die animation and a sound chosen by boss id, and stores a callback. BossTalk
 * shows the alive or dead speech bubble with a given or random caption. Each stored callback is
 * fired once by its matching completion method and then cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossPlayer : MonoBehaviour 
{
	Animator anim_boss;
	Animator anim_talk;
	UILabel lbComment;
	UILabel lbComment_Die;

	/// <summary>
	/// Set by BossKill; it makes BossTalk use the second speech-bubble animation.
	/// </summary>
	bool isBossDie;

	GameObject goFxAttackMedal;

	DeleGenericNoParam deleCompleteBossDie;
	DeleGenericNoParam deleCompleteBossTalk;

	public void SetBoss()
	{
		isBossDie = false;
		Transform center_tile = TileManager.Instance.GetTileController(TileManager.Instance.GetMiddleSeq()).transform;
		anim_boss = Util.FindChildRecursive(center_tile, "Boss").GetComponent<Animator>();
		anim_talk = Util.FindChildRecursive(center_tile, "Speechbubble_position").GetComponent<Animator>();

		lbComment = Util.FindChildRecursive(anim_talk.transform.GetChild(0), "Label_Description").GetComponent<UILabel>();
		lbComment_Die = Util.FindChildRecursive(anim_talk.transform.GetChild(1), "Label_Description").GetComponent<UILabel>();

		goFxAttackMedal = Util.FindChildRecursive(center_tile, "FX_boss_medal_01").gameObject;
	}

	public void BossKill(DeleGenericNoParam _dele)
	{
		isBossDie = true;
		deleCompleteBossDie = _dele;

		anim_boss.Play("die", 0, 0f);

		// Ids 1 to 5 each have their own sound; any other id falls back to the id-1 sound.
		switch (GameGUIManager.Instance.boss_id)
		{
			case 1:
				SoundManager.Instance.PlayEffect_ID("EF_1046", false);
				break;
			case 2:
				SoundManager.Instance.PlayEffect_ID("EF_1047", false);
				break;
			case 3:
				SoundManager.Instance.PlayEffect_ID("EF_1048", false);
				break;
			case 4:
				SoundManager.Instance.PlayEffect_ID("EF_1049", false);
				break;
			case 5:
				SoundManager.Instance.PlayEffect_ID("EF_1050", false);
				break;
			default:
				SoundManager.Instance.PlayEffect_ID("EF_1046", false);
				break;

		}
	}

	/// <summary>
	/// Fires and clears the death callback, so it runs at most once per BossKill.
	/// </summary>
	private void OnCompleteBossKill()
	{
		if (deleCompleteBossDie != null)
		{
			deleCompleteBossDie.Invoke();
			deleCompleteBossDie = null;
		}
	}

	/// <summary>
	/// An empty or null _comment switches to a random caption from the boss script table.
	/// </summary>
	public void BossTalk(DeleGenericNoParam _dele, string _comment = "")
	{
		deleCompleteBossTalk = _dele;

		// 대사 받아와서 출력한다.
		if (isBossDie)
		{
			anim_talk.Play("boss_speechbubble_02", 0, 0f);
		}
		else
		{
			anim_talk.Play("boss_speechbubble_01", 0, 0f);
		}

		if (!string.IsNullOrEmpty(_comment))
		{
			lbComment.text = _comment;
			// Both labels get the same text, so whichever bubble animation plays shows it.
			lbComment_Die.text = _comment;
		}
		else
		{
			List<DLL_DataTables.Clients.BossCaptionDesc> bc = ConfigData.theCaptionScriptDataTable.ingame_boss_script.FindAll(
				p =>
				{
					return p.bbgrade == GameGUIManager.Instance.boss_id;
				});

			// Range's upper bound is exclusive: with three matching rows cid is 0, 1 or 2. At
			// least one row must match boss_id, because bc[cid] is indexed directly.
			int cid = UnityEngine.Random.Range(0, bc.Count);
			lbComment.text = Util.GetCaption(bc[cid].caption);
			lbComment_Die.text = Util.GetCaption(bc[cid].caption);

			// A talk sound plays only with the random caption; same mapping, with ids outside 1 to
			// 5 falling back to the id-1 sound.
			switch(GameGUIManager.Instance.boss_id)
			{
				case 1:
					SoundManager.Instance.PlayEffect_ID("EF_1051", false);
					break;
				case 2:
					SoundManager.Instance.PlayEffect_ID("EF_1052", false);
					break;
				case 3:
					SoundManager.Instance.PlayEffect_ID("EF_1053", false);
					break;
				case 4:
					SoundManager.Instance.PlayEffect_ID("EF_1054", false);
					break;
				case 5:
					SoundManager.Instance.PlayEffect_ID("EF_1055", false);
					break;
				default:
					SoundManager.Instance.PlayEffect_ID("EF_1051", false);
					break;
			}
		}
	}

	private void OnCompleteBossTalk()
	{
		if (deleCompleteBossTalk != null)
		{
			deleCompleteBossTalk.Invoke();
			deleCompleteBossTalk = null;
		}
	}

	public void BossMedalGet_Attack()
	{
		goFxAttackMedal.SetActive(true);
	}
}
