using UnityEngine;
using UnityEngine.UI;

/**
 * 인게임에서 무전기 같은 곳에 적용된 램프의 점멸 스크립트
 */
public class SpinLamp : MonoBehaviour {
	
	/// <summary>
	/// 점멸시킬 램프의 배열
	/// </summary>
	public Image[] lampImage;
	
	/// <summary>
	/// 램프 점멸용 이미지의 배열
	/// </summary>
	public Sprite[] lampSprite;
	
	/// <summary>
	/// 램프의 점멸 주기
	/// </summary>
	public float turnTime = 0.5f;
	
	/// <summary>
	/// 램프 점멸의 시작 시각
	/// </summary>
	private float startTime;
	
	/// <summary>
	/// 홀수/짝수 부분의 램프 점멸 여부
	/// </summary>
	private bool lampStep;

	void OnEnable()
	{
		lampStep = false;
		startTime = Time.time;
	}

	/// <summary>
	/// Every turnTime seconds all lamps swap sprites, so even and odd lamps always show opposite
	/// sprites.
	/// </summary>
	void Update ()
	{
		//	점멸 주기를 넘어섰으면 홀수/짝수가 바뀌게 한다.
		if( Time.time > startTime + turnTime )
		{
			// Timing restarts from the current frame, not from the planned time, so each period
			// can run a frame long.
			startTime = Time.time;
			lampStep = !(lampStep);
			
			//	전체 램프의 이미지를 바꾸어 준다.
			for( int i=0; i<lampImage.Length; i++)
			{
				if( lampStep )
				{
					// Needs at least two sprites in lampSprite.
					lampImage[i].sprite = lampSprite[(i % 2 == 0) ? 0 : 1];
				}
				else
				{
					lampImage[i].sprite = lampSprite[(i % 2 == 0) ? 1 : 0];
				}
			}
		}
	}
}
