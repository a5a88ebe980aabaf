/*
 * Shows a town level-up message, picking the tab that matches the type on both DCTabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgTownLvUp : MonoBehaviour
{
	public DCTab nameTab;
	public DCTab imageTab;
	public Text levelupText;
	
	/**
	 * @brief 사운드 애니메이션 함수
	 */
	public void PopSound()
	{
		DCUtility.soundPopAtOrigin("levelUp", false);
	}

	public void Init(int type, int level)
	{
		nameTab.TabSelect(type);
		imageTab.TabSelect(type);

		// The level is shown one-based, so level 2 reads "Lv3".
		levelupText.text = string.Format("Lv{0}", level+1);
	}
}
