/*
 * Drives a finger-pointer tutorial overlay over NGUI widgets. Awake loads the overlay prefab and
 * wires it to the lobby or in-game GUI. Each SetTutorialOn variant calls SetTutorialOff first,
 * lifts one focus object above the rest with a depth-1001 panel on the Tutorial layer, then places
 * the finger on it. SetTutorialOff undoes that using the shared focus and before_depth fields. The
 * deck tutorial coroutine chains three such steps and waits on the wait flag, which only a finger
 * click clears.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Tutorial_Controller : MonoBehaviour
{
	public int tutoStep;
	public GameObject goTutorial;  
	private Transform trFinger;
	private GameObject focus;
	private PageController_Ingame_Tutorial_End tutorial_end;

	public int before_depth;
    public bool isIPhoneX;
    public bool deckTutorial;

    const int resolution = 461823;

	/// <summary>
	/// Build index 1 gets a clickable finger that ends the current wait step and has no Skip
	/// button. Any other scene gets a non-clickable finger plus a Skip button that opens the end
	/// popup.
	/// </summary>
	void Awake()
	{     
		goTutorial = Instantiate(Resources.Load("Tutorial/Tutorial_Finger")) as GameObject;             
		trFinger = Util.FindChildRecursive(goTutorial, "Finger").transform;  

		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)   
		{                       
			Util.AttachTransform(goTutorial, LobbyGUIManager.Instance.transform);
			trFinger.GetComponent< BoxCollider >().enabled = true; 
			EventDelegate ed = new EventDelegate(this, "OnClickFinger");
			trFinger.GetComponent< UIButton >().onClick.Add(ed);		
			Util.FindChildRecursive(goTutorial, "Skip").SetActive(false); 
		}
		else
		{                   
			Util.AttachTransform(goTutorial, GameGUIManager.Instance.transform);            
			trFinger.GetComponent< BoxCollider >().enabled = false;
			Util.FindChildRecursive(goTutorial, "Skip").SetActive(true); 
			EventDelegate ed = new EventDelegate(this, "OnClickSkip");
			Util.FindChildRecursive(goTutorial, "Skip").transform.GetChild(0).GetComponent< UIButton >().onClick.Add(ed);        
		}		
		
		tutorial_end = Util.FindChildRecursive(goTutorial, "Popup_Tutorial_End").GetComponent< PageController_Ingame_Tutorial_End >();
		// Starts with the end popup closed, so Skip is the only way it appears.
		tutorial_end.OnClickClose();  
		
		goTutorial.SetActive(false);
		goTutorial.transform.GetChild(0).gameObject.SetActive(true);
		goTutorial.transform.GetChild(1).gameObject.SetActive(true);
		goTutorial.transform.GetChild(2).gameObject.SetActive(true);
        lsFocusAdd.Clear();

    }

    public void SetTutorialStep(int _step) 
	{ 
		tutoStep = _step; 
	}

	/// <summary>
	/// Takes the focus object's depth before any change; a missing UIPanel is added and recorded as
	/// depth 0 so SetTutorialOff destroys it again. Without _parent the finger position is resolved
	/// relative to this controller's transform.
	/// </summary>
	public void SetTutorialOn(GameObject _go, Transform _parent = null) 
	{
		if(goTutorial.layer != 10)
			Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");  

		// Restores any previous focus first, because focus and before_depth hold only one object.
		SetTutorialOff();  
		
		UIPanel panel = _go.GetComponent< UIPanel >();        
		if(null != _go.GetComponent< UIPanel >())
		{            
			before_depth = panel.depth;               
		}
		else
		{
			panel = _go.AddComponent< UIPanel >();            
			before_depth = 0;                  
		}     
		     
		// Depth and sorting order 1001 place the focus object above the rest of the UI while the
		// overlay is shown.
		panel.depth = 1001;
        panel.sortingOrder = 1001;        

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");
		
		// Toggling the object off and on makes the new panel and layer take effect.
		_go.SetActive(false);
		_go.SetActive(true);  
         	
		if(null == _parent)
			trFinger.localPosition = Util.GetPosGoalLocal(_go.transform, this.transform);        
		else
			trFinger.localPosition = Util.GetPosGoalLocal(_go.transform, _parent);     
		
		goTutorial.SetActive(true); 
		focus = _go;
	}

	/// <summary>
	/// Same as SetTutorialOn, but the finger is repositioned every frame by Follow instead of once.
	/// SetTutorialOff does not stop that loop; only clearing follow_switch does.
	/// </summary>
	public void SetTutorialOn_Follow(GameObject _go, Transform _parent) 
	{
		if(goTutorial.layer != 10)
			Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");  

		SetTutorialOff();  
		
		UIPanel panel = _go.GetComponent< UIPanel >();        
		if(null != _go.GetComponent< UIPanel >())
		{            
			before_depth = panel.depth;               
		}
		else
		{
			panel = _go.AddComponent< UIPanel >();            
			before_depth = 0;                  
		}     
		     
		panel.depth = 1001;
        panel.sortingOrder = 1001;        

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");
		
		_go.SetActive(false);
		_go.SetActive(true);  
        	
        StartCoroutine(Follow(_go.transform, _parent));
		
		goTutorial.SetActive(true); 
		focus = _go;
	}
    
    /// <summary>
    /// Keeps the Follow loop running; set when Follow starts and cleared by the deck tutorial after
    /// its first click.
    /// </summary>
    bool follow_switch;
    IEnumerator Follow(Transform tr, Transform _parent)
    {
        follow_switch = true;

        while(follow_switch)
        {
            trFinger.localPosition = Util.GetPosGoalLocal(tr, _parent);
            yield return null;
        }
    }

	/// <summary>
	/// Lifts _go but points the finger at _target, so the highlighted area and the pointed spot can
	/// differ.
	/// </summary>
	public void SetTutorialOn(GameObject _go, GameObject _target, Transform _parent = null) 
	{
		if(goTutorial.layer != 10)
			Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");
		
		SetTutorialOff();
		
		UIPanel panel = _go.GetComponent< UIPanel >();        
		if(null != _go.GetComponent< UIPanel >())
		{            
			before_depth = panel.depth;               
		}
		else
		{
			panel = _go.AddComponent< UIPanel >();            
			before_depth = 0;                  
		}     
		     
		panel.depth = 1001;
        panel.sortingOrder = 1001;
        
		Util.ChangeLayersRecursively(_go.transform, "Tutorial");
		
		_go.SetActive(false);
		_go.SetActive(true); 
		
		if(null == _parent)
			trFinger.localPosition = Util.GetPosGoalLocal(_target.transform, this.transform);        
		else
			trFinger.localPosition = Util.GetPosGoalLocal(_target.transform, _parent);    
		
		goTutorial.SetActive(true);
		focus = _go;
	}
   
    /// <summary>
    /// Places the finger with GetPosGoalLocal_BeforeGoal and then shifts it by _offSet in the same
    /// local space.
    /// </summary>
    public void SetTutorialOn(GameObject _go, Vector3 _offSet, Transform _parent = null) 
	{
		if(goTutorial.layer != 10)
			Util.ChangeLayersRecursively(goTutorial.transform, "Tutorial");  

		SetTutorialOff();  
		
		UIPanel panel = _go.GetComponent< UIPanel >();        
		if(null != _go.GetComponent< UIPanel >())
		{            
			before_depth = panel.depth;               
		}
		else
		{
			panel = _go.AddComponent< UIPanel >();            
			before_depth = 0;                  
		}     
		     
		panel.depth = 1001;
        panel.sortingOrder = 1001;        

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");
		
		_go.SetActive(false);
		_go.SetActive(true); 
		
		if(null == _parent)
			trFinger.localPosition = Util.GetPosGoalLocal_BeforeGoal(_go.transform, this.transform) + _offSet;        
		else
            trFinger.localPosition = Util.GetPosGoalLocal_BeforeGoal(_go.transform, _parent)+ _offSet;     
		
		goTutorial.SetActive(true); 
		focus = _go;
	}

    /// <summary>
    /// Extra objects lifted alongside the main focus; Awake empties it and SetTutorialOff_Add
    /// empties it after each off.
    /// </summary>
    private List<GameObject> lsFocusAdd = new List<GameObject>();
    /// <summary>
    /// Always adds a new panel and keeps no previous depth, so the matching off step destroys the
    /// panel rather than restoring it.
    /// </summary>
    public void SetTutorialOn_Add(GameObject _go) 
    {        
        UIPanel panel = _go.AddComponent<UIPanel>();
        panel.depth = 1001;
        panel.sortingOrder = 1001;

        Util.ChangeLayersRecursively(_go.transform, "Tutorial");

        _go.SetActive(false);
        _go.SetActive(true);             
        lsFocusAdd.Add(_go);
    }
    private void SetTutorialOff_Add()
    {
        foreach (var go in lsFocusAdd)
        {
            UIPanel panel = go.GetComponent<UIPanel>();
            if (null != panel)
            {
                Destroy(panel);
                Util.ChangeLayersRecursively(go.transform, "UI");
                go.SetActive(false);
                go.SetActive(true);
            }
        }
        lsFocusAdd.Clear();
    }
    
    /// <summary>
    /// Clears the extra objects even when there is no main focus. A saved depth below 1 destroys
    /// the panel; otherwise the old depth returns as both depth and sorting order.
    /// </summary>
    public void SetTutorialOff()
	{                
        SetTutorialOff_Add();

        if(null == focus)
			return;
		
		UIPanel panel = focus.GetComponent< UIPanel >();
        if(null != panel)
		{  
			if(before_depth < 1)	
				Destroy(panel);            
			else
			{
				panel.depth = before_depth;
                panel.sortingOrder = before_depth;
            }
		}             	
		
		Util.ChangeLayersRecursively(focus.transform, "UI");
		
		focus.SetActive(false);
		focus.SetActive(true);

		goTutorial.SetActive(false);

		focus = null;
		before_depth = 0;
		// Also closes the end popup, so turning a step off dismisses it as well.
		tutorial_end.OnClickClose();
	}    

	/// <summary>
	/// Set by each deck tutorial step before it waits and cleared by OnClickFinger.
	/// </summary>
	bool wait;
	void OnClickFinger()
	{
		wait = false;        
        SoundManager.Instance.PlayEffect_ID("EF_53");		
	}

	void OnClickSkip()
	{
		tutorial_end.OpenPage();        
	}

    public void PlayDeckTutorial()
    {
        // Compares the camera aspect, scaled by one million and rounded, with resolution; only an
        // exact match shrinks the overlay to 0.82 and moves the finger panel.
        if (Mathf.RoundToInt(UICamera.mainCamera.aspect * 1000000) == resolution)
        {            
            isIPhoneX = true;
            goTutorial.transform.localScale = Vector3.one * 0.82f;          
            Util.FindChildRecursive(goTutorial, "Panel_Finger").transform.localPosition = new Vector3(0, 30, 0);
        }
        
        deckTutorial = true;
        goTutorial.transform.GetChild(2).gameObject.SetActive(false);        
        StartCoroutine(Process_PlayDeckTutorial());
        // Started by name so Process_PlayDeckTutorial can stop it by name at the end.
        StartCoroutine("Process_CheckPage");
    }
    /// <summary>
    /// Runs three steps: a grade-3 crew card, then that card's Button_Use, then crew slot 2. Each
    /// step disables the real collider so only the finger click advances. It then re-enables the
    /// collider and runs the button's first onClick handler itself.
    /// </summary>
    IEnumerator Process_PlayDeckTutorial()
    {        
        LobbyGUIManager.Instance.deck.SetTutorial(true);
        GameObject goTuto = null;               
        Transform trRoot = LobbyGUIManager.Instance.deck.transform;            

        LobbyGUIManager.Instance.DeckTutoPage();
        LobbyGUIManager.Instance.deck.MoveCrew();
        
        // Takes the first card in grid order whose grade is 3 and uses its third child as the tap
        // target.
        foreach (var item in LobbyGUIManager.Instance.deck.gridCrew.GetChildList())
        {
            if (item.GetComponent<CardController>().grade == 3)
            {
                goTuto = item.GetChild(2).gameObject;
                break;
            }
        }

        goTuto.GetComponent< BoxCollider >().enabled = false;
        SetTutorialOn_Follow(goTuto, trRoot);
        wait = true;
        while (wait)
        {            
            yield return null;
        }

        // Stops Follow before the card opens so the finger stops tracking it.
        follow_switch = false;
        goTuto.GetComponent< BoxCollider >().enabled = true;             
        goTuto.GetComponent< UIButton >().onClick[0].Execute();             

        //!> 자세히 보기.
        while (null == goTuto.transform.parent.GetComponent<CardController>().goFocus)        
            yield return null;

        goTuto = Util.FindChildRecursive(goTuto.transform.parent, "Button_Use").gameObject;
        goTuto.GetComponent< BoxCollider>().enabled = false;        
        SetTutorialOn(goTuto, trRoot);
        wait = true;
        while (wait)
        {
            yield return null;
        }

        goTuto.GetComponent<BoxCollider>().enabled = true;
        goTuto.GetComponent<UIButton>().onClick[0].Execute();                     

        //!> 선원 슬롯으로.
        goTuto = LobbyGUIManager.Instance.deck.slots_crew[2];
        goTuto.transform.GetChild(1).GetComponent< BoxCollider >().enabled = false;        
        SetTutorialOn(goTuto, trRoot);                        
        wait = true;
        while (wait)
        {
            yield return null;
        }

        goTuto.transform.GetChild(1).GetComponent< BoxCollider >().enabled = true;

        // Tutorial mode is switched off before the slot's click runs, so the handler runs in the
        // normal deck mode.
        LobbyGUIManager.Instance.deck.SetTutorial(false);       
        goTuto.transform.GetChild(1).GetComponent< UIButton >().onClick[0].Execute();
       
        SetTutorialOff();
        StopCoroutine("Process_CheckPage");

        // Reports lobby tutorial 4 as done once all three steps have run.
        WebSocketStateLobby.Instance.Request_Complete_LB_Tutorial(4);
        deckTutorial = false;
        yield return null;
    }
    /// <summary>
    /// Closes every open page each frame, so no other page can cover the deck steps while this
    /// runs.
    /// </summary>
    IEnumerator Process_CheckPage()
    {
        while (true)
        {
            if (PageManager.Instance.pageCount > 0)
                PageManager.Instance.AllClose();

            yield return null;
        }
    }
}
