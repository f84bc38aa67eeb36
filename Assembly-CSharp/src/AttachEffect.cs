/*
 * Base for effects attached from a caster to a target: it holds their ids, a sequence id and an
 * effect index, with empty virtual hooks that subclasses may override.
 */
using UnityEngine;

public class AttachEffect : MonoBehaviour
{
	public long efseqid;

	public long caster;

	public long target;

	public int efidx;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public virtual void Finish(CompleteSubNotification _dele)
	{
	}

	public virtual void Activate(CompleteSubNotification _dele)
	{
	}

	public virtual void TurnChange(int _curturn, int _maxturn)
	{
	}

	public virtual void CompleteAttach()
	{
	}

	public virtual void CompleteAttachTrap()
	{
	}
}
