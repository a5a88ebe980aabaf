/*
 * Character-select screen that shows the current character's model and stat gauges, and lets the
 * player cycle characters and start a race. OnEnable caches the storyboard FSM, the model anchor
 * and the camera control, then builds the model and the stats. The button handlers use those
 * cached references, so they work only after OnEnable has run with GameControl present. Next and
 * Prev change the character ID, signal the FSM, move the camera and redraw the stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSelect : DCAnimateClose
{
	Transform modelAnchor;
	PlayMakerFSM fsm;

	public DCFillLabel speedFill;
	public DCFillLabel accelFill;
	public DCFillLabel turboFill;
	public DCFillLabel handleFill;
	
	public DCFillLabel speedRealFill;
	public DCFillLabel accelRealFill;
	public DCFillLabel turboRealFill;
	public DCFillLabel handlRealeFill;

	public LevelGauge lvGauge;

	public DCTab matchTab;
	public DCTab turboBonusTab;
	public DCTab speedBonusTab;


	public GameObject scoreBonusObject;
	public Text scoreBonusText;

	CharSelectCamControl camControl;

	// Use this for initialization
	void OnEnable ()
	{
		if(GameControl.Instance == null)
			return;

		DataClass.Instance.gameData.UpdateFinalStat();

		// Added here and removed in OnDisable, so re-enabling the screen never stacks duplicate
		// BackEvent handlers.
		GameControl.Instance.OnUIDontBackEvent.OnAction += BackEvent;

		fsm = GameObjectProvider.Instance.GetFSM("storyboard");

		modelAnchor = GameObjectProvider.Instance.GetObject("charRotAnchor").transform;

		SetModel();
		SetStat();

		camControl = GameObject.FindObjectOfType<CharSelectCamControl>();
	}

	void OnDisable()
	{
		if(GameControl.Instance == null)
			return;

		GameControl.Instance.OnUIDontBackEvent.OnAction -= BackEvent;
	}

	void SetLevelExp()
	{
		lvGauge.gameObject.SendMessage("Refresh");
	}

	void SetMaxValueToGauge(float marzine)
	{
		// All eight gauges share one scale: the highest stat of any character plus the margin. A
		// top stat of 80 with a margin of 20 gives a maximum of 100.
		speedFill.maxVal = accelFill.maxVal = turboFill.maxVal = handleFill.maxVal = 
		speedRealFill.maxVal = accelRealFill.maxVal = turboRealFill.maxVal = handlRealeFill.maxVal = GetMaxStat() + marzine;
	}
	
	public void SetModel()
	{
		modelAnchor.FillAndReset(CharOriginalData.dict[DataClass.Instance.userData.CurrentCharID].showCasePrefab);
		// DontRequireReceiver lets the broadcast pass silently when nothing under the anchor
		// handles Equip.
		modelAnchor.BroadcastMessage("Equip", SendMessageOptions.DontRequireReceiver);
	}

	public void SetStat()
	{ 
		GameData gd = DataClass.Instance.gameData;
		gd.UpdateFinalStat();

		UserData ud = DataClass.Instance.userData;
		
		CharData charData = ud.GetCurrentCharData();
		CharOriginalData charOriData = CharOriginalData.dict[ud.CurrentCharID];
		
		turboBonusTab.TabSelect(gd.superTurboEnable ? 1 : 0);
		// Tab 1 for TwoPair, Triple or Perfect; tab 0 for None or OnePair.
		speedBonusTab.TabSelect(gd.itemMatch == ItemMatchType.None || gd.itemMatch == ItemMatchType.OnePair ? 0 : 1);
		
		scoreBonusObject.SetActive(gd.scoreMultiplier > 1);
		if(gd.scoreMultiplier > 1)
			scoreBonusText.text = string.Format("{0} x {1:0}", Localization.Get("score"), gd.scoreMultiplier);

		switch (gd.itemMatch) {
		case ItemMatchType.OnePair:
			matchTab.TabSelect(0);
			break;
		case ItemMatchType.TwoPair:
			matchTab.TabSelect(1);
			break;
		case ItemMatchType.Triple:
			matchTab.TabSelect(2);
			break;
		case ItemMatchType.Perfect:
			matchTab.TabSelect(3);
			break;
		default:
			// None and any unlisted match type pass -1 to the tab.
			matchTab.TabSelect(-1);
			break;
		}

		SetMaxValueToGauge(20);

		// Upper gauges take the final stat from UpdateFinalStat. The lower gauges add only
		// CharData and base stats, with no item term.
		speedFill.Init(gd.finalStat.speed);
		accelFill.Init(gd.finalStat.accel);
		turboFill.Init(gd.finalStat.turbo);
		handleFill.Init(gd.finalStat.handle);

		speedRealFill.Init(charData.stat.speed + charOriData.stat.speed);
		accelRealFill.Init(charData.stat.accel + charOriData.stat.accel);
		turboRealFill.Init(charData.stat.turbo + charOriData.stat.turbo);
		handlRealeFill.Init(charData.stat.handle + charOriData.stat.handle);

		SetLevelExp();
	}

	/// <summary>
	/// Returns the largest of the four stats across every character. Each stat is summed from
	/// CharData, base data and the current item stat, so the scale fits any selectable character.
	/// Returns 0 for an empty list. For example, a speed of 30 + 40 + 5 = 75 that beats every other
	/// sum gives 75.
	/// </summary>
	float GetMaxStat()
	{
		float ret = 0f;

		UserData ud = DataClass.Instance.userData;
		GameData gd = DataClass.Instance.gameData;

		for (int i = 0; i < CharOriginalData.list.Count; i++) {
		
			float tmp = 0f;

			CharData charData = ud.GetCharData(CharOriginalData.list[i].id);

			//スピード
			tmp = charData.stat.speed + CharOriginalData.list[i].stat.speed + gd.GetItemSpeedStat();

			if(tmp > ret)
				ret = tmp;

			//加速
			tmp = charData.stat.accel + CharOriginalData.list[i].stat.accel + gd.GetItemAccelStat();
		
			if(tmp > ret)
				ret = tmp;
		
			//ターボ
			tmp = charData.stat.turbo + CharOriginalData.list[i].stat.turbo + gd.GetItemTurboStat();
			
			if(tmp > ret)
				ret = tmp;
			
			//コントロール
			tmp = charData.stat.handle + CharOriginalData.list[i].stat.handle + gd.GetItemHandleStat();
			
			if(tmp > ret)
				ret = tmp;

		}

		return ret;
	}

	public void ButtonAct_Next()
	{
		// Input is ignored while the storyboard FSM is in any state other than idle.
		if(fsm.ActiveStateName != "idle")
			return;
		
		// Cycles c00 → c01 → c02 → c03 → c00; an unknown ID resets to c00.
		switch (DataClass.Instance.userData.CurrentCharID) {
		case "c00":
			DataClass.Instance.userData.CurrentCharID = "c01";
			break;
		case "c01":
			DataClass.Instance.userData.CurrentCharID = "c02";
			break;
		case "c02":
			DataClass.Instance.userData.CurrentCharID = "c03";
			break;
		case "c03":
			DataClass.Instance.userData.CurrentCharID = "c00";
			break;
		default:
			DataClass.Instance.userData.CurrentCharID = "c00";
			break;
		}


		fsm.SendEvent("SELECT");
		
		// camControl is set in OnEnable and stays null if the scene has no CharSelectCamControl.
		camControl.MoveToCurrentCharCam(0);
		
		SetStat();
	}
	
	public void ButtonAct_Prev()
	{
		if(fsm.ActiveStateName != "idle")
			return;

		// Reverse of the Next cycle: c00 wraps to c03.
		switch (DataClass.Instance.userData.CurrentCharID) {
		case "c00":
			DataClass.Instance.userData.CurrentCharID = "c03";
			break;
		case "c01":
			DataClass.Instance.userData.CurrentCharID = "c00";
			break;
		case "c02":
			DataClass.Instance.userData.CurrentCharID = "c01";
			break;
		case "c03":
			DataClass.Instance.userData.CurrentCharID = "c02";
			break;
		default:
			DataClass.Instance.userData.CurrentCharID = "c00";
			break;
		}

		fsm.SendEvent("SELECT");

		camControl.MoveToCurrentCharCam(0);

		SetStat();
	
	}

	void BackEvent()
	{
		GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("BACK");
	}

	public void ButtonAct_Start()
	{
		GPAnalyticsManager.Instance.SendEvent("Play", "GameMode",  DataClass.Instance.gameData.currentGameMode == GameMode.ChampionShip ? "CHAMPION_MODE": "RACING_MODE");
		DataClass.Instance.userData.seasonData.currentTrack = DataClass.Instance.gameData.currentGameTrack;
		// The same mode check picks both the analytics label and the event sent to the game FSM.
		GameControl.Instance.fsm.SendEvent(DataClass.Instance.gameData.currentGameMode == GameMode.ChampionShip ? "CHAMPION_MODE": "RACING_MODE");
	}
}
