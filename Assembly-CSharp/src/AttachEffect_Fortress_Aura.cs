/*
 * A one-shot aura marker. SetAttachEffect records the effect index and parents the object to the
 * tile's root transform. Activate stores a callback and plays the rule's finish effect; the
 * callback fires once when that effect completes.
 */
using UnityEngine;

public class AttachEffect_Fortress_Aura : AttachEffect
{
	private Transform trAttach;

	private CompleteSubNotification dele_activate;

	public void SetAttachEffect(long _uid, long _tidx, int _efidx, long _efseqid, string _icon)
	{
		efidx = _efidx;

		TileController tc = TileManager.Instance.GetTileController((int)_tidx);
		trAttach = tc.transform;
		Util.AttachTransform(gameObject, trAttach);
	}

	public override void Activate(CompleteSubNotification _dele)
	{
		dele_activate = _dele;
		RunActivate();
	}

	private void RunActivate()
	{
		DLL_DataTables.InGames.SkillEffectRuleDesc desc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(
			p =>
			{
				return p.efidx == efidx;
			});
		Util.ShowSkillEffect(desc.eft_script_finish, gameObject.transform, 51, CompleteEffectFinish, true);
	}

	private void CompleteEffectFinish()
	{
		// Cleared after invoking, so a second completion can't fire it again.
		if (dele_activate != null)
		{
			Debug.Log("dele_activate");
			dele_activate.Invoke();
			dele_activate = null;
		}
	}
}
