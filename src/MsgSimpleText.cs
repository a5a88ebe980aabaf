/**
 * @file MsgSimpleText
 * @brief MsgSimpleText 프로그램
 * @date 2015. 07. 11
 */
using UnityEngine;

using UnityEngine.UI;

public class MsgSimpleText : MonoBehaviour
{
	public Text msgText;
	
	//	싱글턴 사운드 프리팹 복수개 생성 관리.
	string popSound;
	
	/**
	 * @brief 사운드 애니메이션 함수
	 */
	public void PopSound()
	{
		// Popup with a message and an optional sound; an empty sound name plays nothing.
		if (!string.IsNullOrEmpty(popSound))
		{
			DCUtility.soundPopAtOrigin(popSound, false);
		}
	}
	
	/**
	 * @brief 초기화 함수
	 * @param msg UI 텍스트
	 * @param soundName 사운드 이름
	 */
	public void Init(string msg, string soundName = "")
	{
		msgText.text = msg;
		popSound = soundName;
	}
}
