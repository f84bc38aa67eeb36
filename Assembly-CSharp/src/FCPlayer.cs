/*
 * Flies reward copies to lobby counters, then rolls each counter up to the server value; this
 * covers gold, gems, in-game gold and KO, boss and combo medals. For the three currencies, an
 * effect coroutine clears two gates and spawns copies whose deleFinish calls an Arrive method,
 * while a LabelPlay call stores the award and opens the other gate. Whichever of the two comes
 * second starts a 0.3-second tween from value minus award up to the value. A reward's coroutine
 * must start before its LabelPlay call, because the coroutine's reset clears the stored award and
 * that gate. Medal effects use one copy, roll on arrival alone and zero the stored medal count.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_Common.Constraints;
using DLL_DataTables.UserAssets;

public class FCPlayer : MonoBehaviour 
{
    //========================================================================
    // Effect
    private GameObject pre_gem;
    private GameObject pre_coin;
    private GameObject pre_gold;
    private GameObject pre_ko;
    private GameObject pre_boss;
    private GameObject pre_combo;

    //========================================================================
    // TRANSFORM
    private Transform trGold;
    private Transform trGem;
    private Transform trInGold;

	// ANIMATION	
	private float per_time = 0.0f;
	/// <summary>
	/// Sets the total spread of a burst in seconds, since per_time = all_time / count. With 5
	/// copies they start 0.05 s apart, so the last one starts 0.2 s after the first.
	/// </summary>
	private float all_time = 0.25f;

    //========================================================================
    // GOLD
    private long       get_gold         =     0;
    /// <summary>
    /// Set by the first copy to land; later landings are ignored until a gold coroutine clears it
    /// again.
    /// </summary>
    private bool       arrive_gold      = false;
    /// <summary>
    /// Set by GetGoldLabelPlay once the award is known. Both gold gates must be true before the
    /// label rolls.
    /// </summary>
    private bool       arrive_gold_res  = false;
    //========================================================================
    // GEM
    private long       get_gem          =     0;
    /// <summary>
    /// These gates and the stored amount work the same way as the gold fields, but for gems.
    /// </summary>
    private bool       arrive_gem       = false;
    private bool       arrive_gem_res   = false;
    //========================================================================
    // GAME GOLD
    private long       get_gamegold     =     0;
    private bool       arrive_gamegold  = false;
    private bool       arrive_gamegold_res  = false;
    /// <summary>
    /// Holds the last whole value written to the in-game gold label, so the tween callback redraws
    /// only when the truncated value changes.
    /// </summary>
    private long       cur_gamegold          = 0 ;

    /// <summary>
    /// These play the same role as cur_gamegold, for the gold and gem labels.
    /// </summary>
    private long       cur_gold         =     0;
    private long       cur_gem          =     0;

    //========================================================================
    void Awake() 
    {
        pre_gem     = Resources.Load("GET_GEM") as GameObject;
        pre_coin    = Resources.Load("GET_COIN") as GameObject;
        pre_gold    = Resources.Load("GET_GOLD") as GameObject;
        pre_ko       = Resources.Load("GET_KO") as GameObject;
        pre_boss     = Resources.Load("GET_BOSS") as GameObject;
        pre_combo    = Resources.Load("GET_COMBO") as GameObject;

        // The targets are looked up once here. Copies fly to these sprites, and each sprite's
        // first child is switched on when its counter starts rolling.
        trGold = Util.FindChildRecursive(LobbyGUIManager.Instance.trCommon, "Sprite_LobbyGold").transform;
        trGem  = Util.FindChildRecursive(LobbyGUIManager.Instance.trCommon, "Sprite_Gem").transform;
        trInGold  = Util.FindChildRecursive(LobbyGUIManager.Instance.deck.transform, "Sprite_Gold");
        //======================================================================================
        // ANIMATION       
        all_time = 0.25f;
        per_time = 0.0f;
    }

    //========================================================================================
    public IEnumerator GetGameGoldEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_1038");

        get_gamegold = 0;
        arrive_gamegold = false;
        arrive_gamegold_res = false;
       	
        int count = _count;
        // This is float division, so _count 4 gives 0.0625 s between copies. With _count 0 the
        // loop does not run, ArriveGameGold never fires and the roll never starts.
        per_time = all_time / count;
        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = Instantiate(pre_gold) as GameObject;
            
            goEffect.GetComponent<TestRewardAnimation>().target = trInGold;
            // Every copy reports back through ArriveGameGold, but only the first report counts.
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGameGold);

            Util.AttachTransform(goEffect, _tr);            
            // After AttachTransform on _tr, setting parent keeps the copy's world position,
            // because that is the parent setter's default, while moving the copy under trFront.
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.SetActive(false);
            // Toggling the active state reruns OnDisable and OnEnable now that target and
            // deleFinish are assigned.
            goEffect.SetActive(true);
            
            yield return Util.GetWaitForSeconds(per_time);
        }
        yield return null;
    }

    //========================================================================================
    public void GetGameGoldLabelPlay(int _gamegold)
    {
        // Total in-game gold is the base plus ingame_gold of each owned captain, ship and crew
        // card whose ID and level match a table row, capped at BaseValue_InGameGold_Max. Cards
        // without a matching row add nothing.
        long ingameGold = CommonConstraints.BaseValue_InGameGold;
		foreach(CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList)
		{
			CaptainCardLevelStatDesc card = ConfigData.theCaptainCardDataTable.card_lvlist.Find( p => p.cidx == card_cap.ID && p.clv == card_cap.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}
		
		foreach(ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList)
		{
			// Ship rows match on lv, while captain and crew rows match on clv.
			ShipCardLevelStatDesc card = ConfigData.theShipCardDataTable.card_lvlist.Find( p => p.cidx == card_ship.ID && p.lv == card_ship.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}
		
		foreach(CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList)
		{
			CrewCardLevelStatDesc card = ConfigData.theCrewCardDataTable.card_lvlist.Find( p => p.cidx == card_crew.ID && p.clv == card_crew.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}    

        // Example: a base of 100 with cards adding 20 and 30 gives 150; a max of 120 would cap it
        // to 120.
        if(ingameGold > CommonConstraints.BaseValue_InGameGold_Max)
        {
            ingameGold = CommonConstraints.BaseValue_InGameGold_Max;
        }
		
		// The total already includes the award, so the label first shows the pre-award value: a
		// total of 150 with an award of 40 shows 110.
		long display_ingame_gold = ingameGold - _gamegold;
		LobbyGUIManager.Instance.SetDisplayIngameGold(display_ingame_gold);
		
		// Opens the second gate. If a copy has already landed, GetUpGameGoldLabel starts the roll
		// now; otherwise ArriveGameGold will start it.
		arrive_gamegold_res = true;
        this.get_gamegold = _gamegold;
		
        GetUpGameGoldLabel();
    }   
    private void ArriveGameGold()
    {
        // Only the first copy to land triggers the roll, and the flag stays set until the next
        // GetGameGoldEffectPlay.
        if (!this.arrive_gamegold)
        {
            this.arrive_gamegold = true;
            GetUpGameGoldLabel();
        }
    }
    private void GetUpGameGoldLabel()
    {
        // Both gates must be open, so whichever call comes second runs the rest of this method.
        if (!this.arrive_gamegold_res)
        {
            return;
        }
        if (!this.arrive_gamegold)
        {
            return;
        }

        trInGold.GetChild(0).gameObject.SetActive(true);
		    
		// The total is recomputed from card data here instead of reusing the LabelPlay value, so
		// card changes made in between are reflected.
		long ingameGold = CommonConstraints.BaseValue_InGameGold;
		foreach(CaptainCardItem card_cap in MonoSingleton<MyUserData>.instance.srvData.captainCardList)
		{
			CaptainCardLevelStatDesc card = ConfigData.theCaptainCardDataTable.card_lvlist.Find( p => p.cidx == card_cap.ID && p.clv == card_cap.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}
		
		foreach(ShipCardItem card_ship in MonoSingleton<MyUserData>.instance.srvData.shipCardList)
		{
			ShipCardLevelStatDesc card = ConfigData.theShipCardDataTable.card_lvlist.Find( p => p.cidx == card_ship.ID && p.lv == card_ship.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}
		
		foreach(CrewCardItem card_crew in MonoSingleton<MyUserData>.instance.srvData.crewCardList)
		{
			CrewCardLevelStatDesc card = ConfigData.theCrewCardDataTable.card_lvlist.Find( p => p.cidx == card_crew.ID && p.clv == card_crew.Lv );                            
			if( card != null ) 
				ingameGold += card.ingame_gold;
		}    
        
        if(ingameGold > CommonConstraints.BaseValue_InGameGold_Max)
        {
            ingameGold = CommonConstraints.BaseValue_InGameGold_Max;
        }
                
		long cur_ingame = ingameGold - get_gamegold;
		this.cur_gamegold = cur_ingame;
        // In the example above this rolls from 110 to 150 over 0.3 s. This tween has no completion
        // callback, so the last update value is the one that stays shown.
        DG.Tweening.DOVirtual.Float(cur_ingame, ingameGold, 0.3f, GetGameGold_Sound).SetEase(Ease.Linear);
		
        LobbyGUIManager.Instance.deck.ShowGainGameGold(get_gamegold);
    }
    
    private void GetGameGold_Sound(float _value) {
        // The tween value is truncated toward zero, so 149.7 shows as 149, and a redraw happens
        // only when the whole number changes.
        long gamegold = (long)_value;
			
        if (this.cur_gamegold != gamegold)
        {
            LobbyGUIManager.Instance.SetDisplayIngameGold(gamegold);
            this.cur_gamegold = gamegold;
        }
    }
    

	/// //////////////////////////////////////////////////////////////////
	/// Gold
	///

	//// ==============================================================================
	//// BILLING SUCCESS AFTER INSTANTIATE GOLD
	public IEnumerator GetGoldEffectPlay_Shop(long _sicode)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        this.get_gold = 0;
        this.arrive_gold = false;
        this.arrive_gold_res = false;
       
        // The copy count comes from the shop code's last digit: SICODE 1023 gives 3 + 3*2 = 9
        // copies, and a last digit of 0 gives 3.
        int count = (3 + (int)(_sicode % 10) * 2);
        
        per_time = all_time / count;
        for (int i = 0; i < count; i++)
        {
		    GameObject goEffect = Instantiate(pre_coin) as GameObject;
            
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGold);

            // Each copy starts at the gold shop entry with the same SICODE, and the search repeats
            // for every copy. If no entry matches, the copy is spawned but is not placed,
            // reparented or toggled.
            foreach (GameObject go in LobbyGUIManager.Instance.shop.lsGold)
            {
                if( go.GetComponent<ShopItemController>().gold.SICODE == _sicode )
                {
                    Util.AttachTransform(goEffect, go.transform);            
                    // The copy is parented to trCommon, which also holds the trGold target, rather
                    // than to trFront.
                    goEffect.transform.parent = LobbyGUIManager.Instance.trCommon;
                    goEffect.SetActive(false);
                    goEffect.SetActive(true);
                    break;
                }
            }
                        
            yield return Util.GetWaitForSeconds(per_time);            
        }

        yield return null;
	}

    //========================================================================================
    public IEnumerator GetGoldEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        this.get_gold = 0;
        this.arrive_gold = false;
        this.arrive_gold_res = false;
       	
        int count = _count;
        
        per_time = all_time / count;
        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = Instantiate(pre_coin) as GameObject;
            
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGold);

            Util.AttachTransform(goEffect, _tr);            
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }

    //========================================================================================
    public IEnumerator GetGoldEffectPlay(Vector3 _localPos, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_74");

        this.get_gold = 0;
        this.arrive_gold = false;
        this.arrive_gold_res = false;

        int count = _count;
        
        per_time = all_time / count;
        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = Instantiate(pre_coin) as GameObject;
            goEffect.GetComponent<TestRewardAnimation>().target = trGold;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGold);

            goEffect.transform.parent  = LobbyGUIManager.Instance.trFront;
            // Here the copy is parented first and then given _localPos, so the position is in
            // trFront's local space, with unit scale and no rotation.
            goEffect.transform.localPosition = _localPos;
            goEffect.transform.localScale    = Vector3.one;
            goEffect.transform.localRotation = Quaternion.identity;

            goEffect.SetActive(false);
            goEffect.SetActive(true);
            
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }

    //========================================================================================
    
    public void GetGoldLabelPlay(int _gold)
    {
        // The server balance already includes the award: a balance of 1500 with _gold 300 shows
        // 1200 until the roll reaches 1500.
        long cur_gold = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;
        //========================================================================================

        long display_gold = cur_gold - _gold;
        //========================================================================================
        LobbyGUIManager.Instance.SetDisplayGold(display_gold);
        // Opens the second gate. The roll starts here if a coin has already landed; otherwise it
        // starts in ArriveGold.
        this.arrive_gold_res = true;
        this.get_gold = _gold;

        GetUpGoldLabel();
    }   
    private void ArriveGold()
    {
        if (!this.arrive_gold)
        {
            this.arrive_gold = true;
            GetUpGoldLabel();
        }
    }
    private void GetUpGoldLabel()
    {
        if (!this.arrive_gold_res)
        {
            return;
        }
        if (!this.arrive_gold)
        {
            return;
        }

        // Switches on the counter sprite's first child as the roll begins.
        trGold.GetChild(0).gameObject.SetActive(true);
    
        long gold_balance = MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency;
        long display_gold = gold_balance - this.get_gold;
        this.cur_gold = display_gold;
		
        // Rolls from 1200 to 1500 in 0.3 s in the example. CompleteGoldLabel then writes the exact
        // server balance, so a truncated last step cannot leave the label short.
        DG.Tweening.DOVirtual.Float(display_gold, gold_balance, 0.3f, GetGold_Sound).SetEase(Ease.Linear).OnComplete(CompleteGoldLabel);
    }

    private void GetGold_Sound(float _value) {
        long gold = (long)_value;

        if (this.cur_gold != gold)
        {
            // Steps go through SetDisplayGold_WithSound, unlike the preset written by
            // GetGoldLabelPlay.
            LobbyGUIManager.Instance.SetDisplayGold_WithSound(gold);
            this.cur_gold = gold;
        }
    }
    
    private void CompleteGoldLabel(){
        // Reads the balance again at completion, so the label shows the value that is current when
        // the roll ends.
        LobbyGUIManager.Instance.SetDisplayGold_WithSound( MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD.Currency );
    }

    private void GetGold_NoSound(float _value) {
        long gold = (long)_value;

        if (this.cur_gold != gold)
        {
            LobbyGUIManager.Instance.SetDisplayGold(gold);
            this.cur_gold = gold;
        }
    }

	/// /////////////////////////////////////////////////////////////////
	/// Gem
	/// 
	//// ==============================================================================
	//// BILLING SUCCESS AFTER INSTANTIATE GEM
	public IEnumerator GetGemEffectPlay_Shop(long _sicode){
        SoundManager.Instance.PlayEffect_ID("EF_75");

        this.get_gem = 0;
        this.arrive_gem = false;
        this.arrive_gem_res = false;
       
        // Uses the same count rule as the gold shop effect, so a last digit of 2 gives 7 gem
        // copies.
        int count = (3 + (int)(_sicode % 10) * 2);
        
        per_time = all_time / count;
        
        for (int i = 0; i < count; i++)
        {
		    GameObject goEffect = Instantiate(pre_gem) as GameObject;
            
            goEffect.GetComponent<TestRewardAnimation>().target = trGem;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGem);

            // Searches lsGem for the matching SICODE, and parents the copy under trCommon, where
            // trGem lives.
            foreach(GameObject go in LobbyGUIManager.Instance.shop.lsGem)
            {
                if( go.GetComponent<ShopItemController>().gem.SICODE == _sicode )
                {
                    Util.AttachTransform(goEffect, go.transform);            
                    goEffect.transform.parent = LobbyGUIManager.Instance.trCommon;
                    goEffect.SetActive(false);
                    goEffect.SetActive(true);
                    break;
                }
            }
                        
            yield return Util.GetWaitForSeconds(per_time);            
        }

        yield return null;
	}

	//// ==============================================================================
	//// NORMAL INSTANTIATE GEM
    public IEnumerator GetGemEffectPlay(Transform _tr, int _count)
    {
        SoundManager.Instance.PlayEffect_ID("EF_75");

        this.get_gem = 0;
        this.arrive_gem = false;
        this.arrive_gem_res = false;
       	
        int count = _count;
        
        per_time = all_time / count;
        for (int i = 0; i < count; i++)
        {
            GameObject goEffect = Instantiate(pre_gem) as GameObject;
            
            goEffect.GetComponent<TestRewardAnimation>().target = trGem;
            goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveGem);

            Util.AttachTransform(goEffect, _tr);
            goEffect.transform.parent = LobbyGUIManager.Instance.trFront;
            goEffect.SetActive(false);
            goEffect.SetActive(true);
            
            yield return Util.GetWaitForSeconds(per_time);
        }

        yield return null;
    }
    private void ArriveGem()
    {
        if (!this.arrive_gem)
        {
            this.arrive_gem = true;
            GetUpGemLabel();
        }
    }

    //========================================================================================
    public void GetGemLabelPlay(long _gem)
    {
        // The label first shows the balance minus _gem: with 80 gems and _gem 30 it reads 50, then
        // rolls to 80 once a gem has landed.
        long display_gem = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency - _gem;
        //========================================================================================
        LobbyGUIManager.Instance.SetDisplayGem(display_gem);
        this.arrive_gem_res = true;
        this.get_gem = _gem;

        GetUpGemLabel();
    }   

    private void GetUpGemLabel()
    {
        // Both gem gates must be open; whichever of ArriveGem and GetGemLabelPlay comes second
        // runs the rest.
        if (!this.arrive_gem_res)
        {
            return;
        }
        if (!this.arrive_gem)
        {
            return;
        }

        trGem.GetChild(0).gameObject.SetActive(true);
        long gem_balance = MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency;
        long display_gem = gem_balance - this.get_gem;
        
		this.cur_gem = display_gem;
        // The roll ends in CompleteGemLabel, which writes the exact server balance after the
        // truncated steps.
        DG.Tweening.DOVirtual.Float(display_gem, gem_balance, 0.3f, GetGem_Sound)
						     .SetEase(Ease.Linear).OnComplete(CompleteGemLabel);
    }

    private void GetGem_Sound(float _value) {
        long gem = (long)_value;

        if (this.cur_gem != gem)
        {
            LobbyGUIManager.Instance.SetDisplayGem_WithSound(gem);
            this.cur_gem = gem;
        }
    }
    
    private void CompleteGemLabel(){
		// CHECK THE LABEL  
        LobbyGUIManager.Instance.SetDisplayGem_WithSound(MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM.Currency);
    }

    private void GetGem_NoSound(float _value) {
        long gem = (long)_value;

        if (this.cur_gem != gem)
        {
            LobbyGUIManager.Instance.SetDisplayGem(gem);
            this.cur_gem = gem;
        }
    }

	/// /////////////////////////////////////////////////////////////
	/// KO Bonus Themes
	public IEnumerator GetKOEffectPlay(){
        SoundManager.Instance.PlayEffect_ID("EF_74");

		// Icon_KO
        GameObject goEffect = Instantiate( pre_ko ) as GameObject;
        
        // A single KO copy flies from trMedalStart to the KO icon; trLobby is both the copy's
        // parent and the root searched for the target.
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_KO");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveKO);

        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);            
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);
        
        // All spawning is finished before this single yield.
        yield return null;
	}

	// Arrive KO 
    private void ArriveKO(){
        // On arrival, plays the effect on the icon and rolls the KO count. There is no second gate
        // here, so arrival alone starts the roll.
        Util.ShowSkillEffect("Fx_bonusbox_possible_ko", Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_KO"), 101 );
        GetKOMedalLabel();
    }

	// Label KO
    private void GetKOMedalLabel(){
		// chidx 1 selects the KO entry in gpBC; boss uses 2 and combo uses 3.
		int chidx = 1;
	    long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        long _cur_cnt = MonoSingleton<MyUserData>.instance.srvMedal.ko ;        
        // Example: a cnt of 10 with 3 KO medals taken shows 7 rolling up to 10.
        long display_bonus_ko = _max_cnt - _cur_cnt;

        DG.Tweening.DOVirtual.Float(display_bonus_ko, _max_cnt, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_KO).SetEase(Ease.Linear).OnComplete(CompleteKOMedal);
        // The count is zeroed after the tween has captured its start value, so the running roll is
        // unaffected. A later arrival with no new medals rolls from cnt to cnt.
        MonoSingleton<MyUserData>.instance.srvMedal.ko = 0;
    }	

    private void CompleteKOMedal() 
    {
		int chidx = 1;
        // Reads cnt again at completion and writes it as the final label value.
        long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        LobbyGUIManager.Instance.SetDisplayMedal_KO( _max_cnt );
    }

	/// /////////////////////////////////////////////////////////////
	/// Boss Bonus Themes
	public IEnumerator GetBossEffectPlay(){
        SoundManager.Instance.PlayEffect_ID("EF_74");

		// Icon_Boss
        GameObject goEffect = Instantiate( pre_boss ) as GameObject;
        
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Boss");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveBOSS);

        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);            
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);
        
        yield return null;
	}

	// Arrive BOSS 
    private void ArriveBOSS(){
        // Follows the same flow as ArriveKO, but for the boss icon and takenBossMedals.
        Util.ShowSkillEffect("Fx_bonusbox_possible_s", Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Boss"), 101 );
        GetBOSSMedalLabel();
    }

	// Label BOSS
    private void GetBOSSMedalLabel(){
		int chidx = 2;
	    long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        long _cur_cnt =  MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals ;        

        // Example: a cnt of 5 with 2 boss medals taken rolls the label from 3 to 5, and
        // takenBossMedals is then cleared.
        long display_bonus_boss = _max_cnt - _cur_cnt;

        DG.Tweening.DOVirtual.Float(display_bonus_boss, _max_cnt, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_BOSS).SetEase(Ease.Linear).OnComplete(CompleteBOSSMedal);
        MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals = 0;
    }	

    private void CompleteBOSSMedal() 
    {
		int chidx = 2;
        long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        LobbyGUIManager.Instance.SetDisplayMedal_BOSS( _max_cnt );
    }
    /// End
    /// /////////////////////////////////////////////////////////////

	/// Combo Bonus Themes
	public IEnumerator GetComboEffectPlay(){
        SoundManager.Instance.PlayEffect_ID("EF_74");

		// Icon_Combo
        GameObject goEffect = Instantiate( pre_combo ) as GameObject;
        
        goEffect.GetComponent<TestRewardAnimation>().target = Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Combo");
        goEffect.GetComponent<TestRewardAnimation>().deleFinish = new DeleGenericNoParam(ArriveCOMBO);

        Util.AttachTransform(goEffect, LobbyGUIManager.Instance.trMedalStart);            
        goEffect.transform.parent = LobbyGUIManager.Instance.trLobby;
        goEffect.SetActive(false);
        goEffect.SetActive(true);
        
        yield return null;
	}

	// Arrive COMBO 
    private void ArriveCOMBO(){
        // Follows the same flow as ArriveKO, but for the combo icon and srvMedal.combo.
        Util.ShowSkillEffect("Fx_bonusbox_possible_s", Util.FindChildRecursive(LobbyGUIManager.Instance.trLobby, "Sprite_Icon_Combo"), 101 );
        GetCOMBOMedalLabel();
    }

	// Label COMBO
    private void GetCOMBOMedalLabel(){
		int chidx = 3;
	    long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        long _cur_cnt =  MonoSingleton<MyUserData>.instance.srvMedal.combo ;        

        // Example: a cnt of 4 with 1 combo medal taken rolls from 3 to 4.
        long display_bonus_combo = _max_cnt - _cur_cnt;

        DG.Tweening.DOVirtual.Float(display_bonus_combo, _max_cnt, 0.3f, LobbyGUIManager.Instance.SetDisplayMedal_COMBO).SetEase(Ease.Linear).OnComplete(CompleteCOMBOMedal);
        MonoSingleton<MyUserData>.instance.srvMedal.combo = 0;
    }	

    private void CompleteCOMBOMedal() 
    {
		int chidx = 3;
        long _max_cnt = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find( p=>p.chidx == chidx ).cnt ;        
        LobbyGUIManager.Instance.SetDisplayMedal_COMBO( _max_cnt );
    }
}
