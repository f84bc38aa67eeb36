using UnityEngine;

public class PageController_Ingame_Land_Upgrade : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
