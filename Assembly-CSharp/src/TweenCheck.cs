/*
 * Empty MonoBehaviour; its Start and Update have no body.
 */
using UnityEngine;

public class TweenCheck : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}
}
