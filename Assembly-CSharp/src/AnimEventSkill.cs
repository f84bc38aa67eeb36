/*
 * Relays a skill-start call to OnAnimEventSkill_Start on this GameObject; Skill_End does nothing.
 */
using UnityEngine;

public class AnimEventSkill : MonoBehaviour {

    public void Skill_Start()
    {
        gameObject.SendMessage("OnAnimEventSkill_Start", SendMessageOptions.DontRequireReceiver);
    }

    public void Skill_End()
    {
    }
}
