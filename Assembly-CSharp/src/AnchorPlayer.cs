/*
 * Places an anchor on a tile and plays its drop animation, keeping a callback that
 * CompleteDropAnchor runs once; DisappearAnchor plays a separate fall animation.
 */
using UnityEngine;

public class AnchorPlayer : MonoBehaviour
{
	private Transform tran;

	private DeleGenericNoParam dele;

	private Animator anim;

	private void Awake()
	{
		tran = base.transform;
		anim = base.GetComponentInChildren<Animator>();
	}

	public void DropAnchor(int _tseq, DeleGenericNoParam _dele)
	{
		dele = _dele;
		tran.position = TileManager.Instance.GetTileTransform(_tseq).position;
		anim.Play("ingame_Anchor_00", 0, 0f);
	}

	public void CompleteDropAnchor()
	{
		if (dele != null)
		{
			dele.Invoke();
			// Cleared so a second completion call runs nothing.
			dele = null;
		}
	}

	public void DisappearAnchor()
	{
		anim.Play("ingame_Anchor_00_fall_disappear", 0, 0f);
	}
}
