/*
 * Base component with one overridable hook that does nothing by default.
 */
using UnityEngine;

public class AttachTrap : MonoBehaviour 
{
	public virtual void CompleteAttachTrap()
	{
	}
}
