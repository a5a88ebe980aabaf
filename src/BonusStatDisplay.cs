/*
 * Shows one bonus stat from a RunnerStat in an upgrade-reward panel: Init finds the largest of
 * speed, accel, turbo and handle, then sets the icon sprite, the localized name and the rounded
 * value for that stat. Nothing is kept between calls, so each Init fully overwrites all three UI
 * elements.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Upgrade Reward의 보너스 스탯 표시창
 */
public class BonusStatDisplay : MonoBehaviour {

	/// <summary>
	/// 스탯 이미지
	/// </summary>
	public Image statIconImage;
	
	/// <summary>
	/// 스탯명의 텍스트
	/// </summary>
	public Text statNameText;
	
	/// <summary>
	/// 스탯 수치의 텍스트
	/// </summary>
	public Text statNumText;

	/// <summary>
	/// 스탯을 입력한다.
	/// </summary>
	/// <param name="stat">스탯</param>
	public void Init(RunnerStat stat)
	{
		//	가장 높은 스탯만 선택해서 보여준다고 한다.
		int ecode = 0;
		// The running maximum starts at zero, so if no stat is above zero, ecode stays 0 and speed
		// is shown.
		float num = 0;
		
		if( stat.speed > num )
		{
			num = stat.speed;
			ecode = 0;
		}
		
		// Each comparison is strict, so a tie keeps the earlier stat; with speed 5 and accel 5,
		// speed is shown.
		if( stat.accel > num )
		{
			num = stat.accel;
			ecode = 1;
		}
		
		if( stat.turbo > num )
		{
			num = stat.turbo;
			ecode = 2;
		}
		
		if( stat.handle > num )
		{
			num = stat.handle;
			ecode = 3;
		}
		
		switch( ecode )
		{
		case 0:
			statIconImage.sprite = SpriteProvider.Instance.GetSprite("stat-speed");
			statIconImage.SetNativeSize();
			statNameText.text = Localization.Get("speed");
			// The "0" custom format rounds to a whole number with a leading plus, so a speed of
			// 4.6 shows as "+5".
			statNumText.text = string.Format( "+{0:0}", stat.speed);
			break;
			
		case 1:
			statIconImage.sprite = SpriteProvider.Instance.GetSprite("stat-accel");
			statIconImage.SetNativeSize();
			statNameText.text = Localization.Get("accel");
			statNumText.text = string.Format( "+{0:0}", stat.accel);
			break;
			
		case 2:
			statIconImage.sprite = SpriteProvider.Instance.GetSprite("stat-turbo");
			statIconImage.SetNativeSize();
			statNameText.text = Localization.Get("turbo");
			statNumText.text = string.Format( "+{0:0}", stat.turbo);
			break;
			
		case 3:
			statIconImage.sprite = SpriteProvider.Instance.GetSprite("stat-handle");
			statIconImage.SetNativeSize();
			statNameText.text = Localization.Get("handle");
			statNumText.text = string.Format( "+{0:0}", stat.handle);
			break;
		}		
	}
}
