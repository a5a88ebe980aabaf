/*
 * Fills the level label, the experience text and the fill gauge from the current character's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGauge : MonoBehaviour 
{
	public Text levelText;
	
	public DCTab expTab;
	public Text expText;
	public Text expReqText;
	
	public Image expGauge;

	void OnEnable()
	{
		if(DataClass.Instance == null)
			return;
		
		SetLevelExp();
	}
	
	void Refresh()
	{
		SetLevelExp();
	}
	
	void SetLevelExp()
	{
		CharData data = DataClass.Instance.userData.GetCurrentCharData();
		
		// At level 100 or higher, the max-level tab is shown and the texts are left as they are.
		if (data.Level >= 100)
		{
			expTab.TabSelect(1);
		}
		else
		{
			expTab.TabSelect(0);
			
			levelText.text = (data.Level + 1).ToString();
			expText.text = (data.Exp).ToString();
			expReqText.text = "/" + DCUtility.intToSimple(DataClass.Instance.appData.GetReqExpAtLevel((int)data.level), false);
			// For example, an Exp of 50 against a requirement of 200 fills 0.25 of the gauge.
			expGauge.fillAmount = (float)data.Exp/
				(float)DataClass.Instance.appData.GetReqExpAtLevel((int)data.level);
			 
		}
	}
}
