/*
 * Turns held up/down buttons, or the Z/X keys, into the player car's sideways position. The button
 * handlers set flags, and Update moves a target position while the flags are held, then eases the
 * car's actual move value toward it. C and V toggle turbo.
 */
using UnityEngine;

public class ControlUI : MonoBehaviour 
{
	//static singleton instance
	public static ControlUI Instance;
	
	public DCTab controlModeTab; 
	
	float carPos;
	float objectPos;
	public float steerSpeed = 5;
	bool upFlag, downFlag;
	
	public void Awake()
	{
		if(DataClass.Instance == null)
			return;
		
		Instance = this;
	}
	
	void OnEnable()
	{
		// With no player car, the state keeps its earlier values.
		if(CarCollectionControl.Instance == null || CarCollectionControl.Instance.playerControl == null)
			return;
		upFlag = false;
		downFlag = false;
		// Both positions start from the car's current position, so enabling the control causes no
		// jump.
		carPos = CarCollectionControl.Instance.playerControl.move;
		objectPos = carPos;
		
		// Steering speed scales with the handle stat, so a handle of 10 gives 3 units per second.
		steerSpeed = DataClass.Instance.gameData.finalStat.handle *
			0.3f;
			
		// Tab 1 is shown for the "bothSide" control type and tab 0 for any other type.
		controlModeTab.TabSelect((SettingData.Instance.controlType == "bothSide")? 1 : 0);
	}
	
	/// <summary>
	/// Call this whenever the car is moved externally, or the easing would pull it back to the old
	/// target.
	/// </summary>
	public void Reset(float dist)
	{
		upFlag = false;
		downFlag = false;
		carPos = dist;
		objectPos = carPos;
	}
	
	public void ButtonAct_Up()
	{
		upFlag = true;
	}
	
	public void ButtonAct_Up_End()
	{
		upFlag = false;
	}
	
	public void ButtonAct_Down()
	{
		downFlag = true;
	}
	
	public void ButtonAct_Down_End()
	{
		downFlag = false;
	}
	
	void Update () 
	{
		if (CarCollectionControl.Instance == null)
			return;
		
		if (CarCollectionControl.Instance.playerControl.enabled)
		{
			if(upFlag)
			{
				// When wallMultiple is not 1, steering is only allowed back toward 0: up needs
				// objectPos above 0, and down needs it below 0.
				if(CarCollectionControl.Instance.playerControl.wallMultiple == 1f ||
					objectPos > 0)
					objectPos -= Time.smoothDeltaTime * steerSpeed;
			}
			
			if(downFlag)
			{
				if(CarCollectionControl.Instance.playerControl.wallMultiple == 1f ||
					objectPos < 0)
					objectPos += Time.smoothDeltaTime * steerSpeed;
			}
			
			// The car follows the target at a rate of 10 per second, which smooths out the
			// button-driven steps.
			carPos = Mathf.Lerp(carPos, objectPos, Time.smoothDeltaTime * 10);
			CarCollectionControl.Instance.playerControl.move = carPos;
		}
		
		
		// The keys mirror the UI buttons, so both paths share the same flags.
		if(Input.GetKeyDown(KeyCode.Z))
		{
			ButtonAct_Up();
		}
		if(Input.GetKeyUp(KeyCode.Z))
		{
			ButtonAct_Up_End();
		} 
		if(Input.GetKeyDown(KeyCode.X))
		{
			ButtonAct_Down();
		}
		if(Input.GetKeyUp(KeyCode.X))
		{
			ButtonAct_Down_End();
		}
		
		if(Input.GetKeyUp(KeyCode.C))
		{
			CarCollectionControl.Instance.playerControl.TorboOn();
		}
		
		if(Input.GetKeyUp(KeyCode.V))
		{
			CarCollectionControl.Instance.playerControl.TorboOff();
		}
	}
}
