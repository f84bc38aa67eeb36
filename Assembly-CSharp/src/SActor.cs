/*
 * Base for one-shot notification actors: subclasses parse a JSON notice in SetSUBNotice, play it,
 * then call CompleteSUBNotification to report back.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Enums.GameRoom;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor : MonoBehaviour {

	protected DeleGenericNoParam DeleComplete;

	public void SetCompleteDelegate (DeleGenericNoParam _dele) {

		DeleComplete = _dele;
	}

	public virtual void SetSUBNotice (ref string _notice) {

	}

	protected virtual void PlaySUBActor()
	{ }

	protected virtual void Start_Skill() {

	}

	protected void CompleteSUBNotification () {

		if (DeleComplete == null) {

			Debug.LogWarning ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		}

		if (DeleComplete != null) {

			DeleComplete.Invoke ();
		}

		// The GameObject is destroyed whether or not a callback was set, and only after any
		// callback has run.
		Destroy (gameObject);
	}
}
