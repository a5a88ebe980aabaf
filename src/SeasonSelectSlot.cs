using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One season button on the season select screen; shows its number, star count and trophy, and
/// forwards a tap to the activator only when the season is open.
/// </summary>
public class SeasonSelectSlot : MonoBehaviour
{
	//=========================================================================
	//	properties
	//=========================================================================
	public GameObject activator;
	public Text     seaonNumText;       // 어떤 시즌인지
	public DCTab    buttonColorTab;     // 버튼의 "red", "off" 설정
	public DCTab    trophyTab;          // 버튼의 오브젝트 image, bg 설정
	public GameObject starNumObject;    // 소지한 별 갯수 오브젝트
	public Text     starNumText;        // 소지한 별 갯수 텍스트
	public GameObject currentSeasonMark;    // 현재 시즌 마크

	[HideInNormalInspector]
	public int seasonNum;
	[HideInNormalInspector]
	public SeasonRecordData sRecord;
	CodeStage.AntiCheat.ObscuredTypes.ObscuredBool isEnabled;

	//=========================================================================
	//	methods
	//=========================================================================
	public void Init(int seasonNum)
	{
		GameRecord record = DataClass.Instance.userData.gameRecord;
		SeasonData sData = DataClass.Instance.userData.seasonData;
		// Season numbers are zero-based internally, so season index 0 is shown as "1".
		seaonNumText.text = (seasonNum + 1).ToString();		//	seasonNum + 1
		this.seasonNum = seasonNum;

		// sRecord nullpointer	2015.09.16
		if (record.seasonRecord == null)
		{
			record.UpdateSeasonRecord();
		}
		sRecord = record.seasonRecord[seasonNum];

		// 현재 시즌 마크 설정(seasonnum==-1일때는 꺼짐)
		currentSeasonMark.SetActive(sData.seasonNum == seasonNum);

		// 첫번째 시즌, 혹은 이전 시즌을 클리어 했다면 사용 가능
		if (seasonNum == 0 || record.seasonRecord[seasonNum - 1].isCleared)
		{
			isEnabled = true;
			starNumObject.SetActive(true);	//	소지한 별 갯수 오브젝트를 보이게 한다.
			starNumText.text = sRecord.starNum.ToString();
			buttonColorTab.TabSelect(0);
		}
		else
		{
			isEnabled = false;
			starNumObject.SetActive(false);	//	소지한 별 갯수 오브젝트를 보이지 않게 한다.
			buttonColorTab.TabSelect(1);
		}

		//DCTab 사용
		//목표달성했으면 별 개수에 따른 트로피 타입
		//목표달성못했으면 그레이(3)
		trophyTab.TabSelect(sRecord.isCleared ? DCConst.GetTrophyType(sRecord.starNum) : 3);
	}

	public void ButtonAct_Self()
	{
		// Locked slots show a notice dialog instead of selecting the season.
		if( isEnabled == false )
		{
			// 사용 불가 메세지
			Dialogue dlg = PrefabProvider.Instance.InstancePrefab ("dlg", null, "UIAnchor").GetComponent<Dialogue> ();
			dlg.Init(Localization.Get("season"),
			         null, Localization.Get("seasonNotAvailable"), null,
			         Localization.Get("ok"), null, null, null);
		}
		else
		{
			// DontRequireReceiver makes the tap do nothing, without an error, when the activator
			// has no SelectSeason handler.
			activator.SendMessage("SelectSeason", seasonNum, SendMessageOptions.DontRequireReceiver);
		}
	}
}
