/*
 * Drives a season's track-selection screen. On enable it subscribes to the back-button event,
 * finds the slot for the season's current track, hides the popups and refreshes the slots and the
 * retry button. Picking a slot or pressing retry writes the chosen track, mode and challenger into
 * shared game data. Back closes the topmost open popup, or else sends BACK to the storyboard FSM.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class TrackSelect : MonoBehaviour
{
    public ScrollRect scrollRect;

    public TrackSimpleSlot[] trackSlot;

    public Text seasonNumText;

    public GameObject trackModeCardObj;

    public GameObject trackDifficultStartObj;

    public DCTab retryBtnTab;
    public Image retryTrackImage;

    public PlayMakerFSM fsm;
    public GameObject clearAnimObj;

    /// <summary>
    /// Slot for the season's current track, used to focus the scroll view and to place the clear
    /// animation.
    /// </summary>
    TrackSimpleSlot currentSlot;

    void OnEnable()
    {
        if (GameControl.Instance == null)
            return;
        // Removed again in OnDisable, so BackEvent only fires while this screen is active; both
        // methods do nothing without GameControl.
        GameControl.Instance.OnUIDontBackEvent.OnAction += BackEvent;

        var seasonData = DataClass.Instance.userData.seasonData;
        SeasonTrackData trackData = seasonData.GetCurrentTrack();
        // Falls back to the first slot when the current track is not in seasonTrack.
        currentSlot = trackSlot[0];

        for (int i = 0; i < seasonData.seasonTrack.Count; i++)
        {
            if (seasonData.seasonTrack[i] == trackData)
            {
                currentSlot = trackSlot[i];
                break;
            }
        }
        trackModeCardObj.SetActive(false);
        trackDifficultStartObj.SetActive(false);
        clearAnimObj.SetActive(false);
        UpdateUI();
    }

    void OnDisable()
    {
        if (GameControl.Instance == null)
            return;
        GameControl.Instance.OnUIDontBackEvent.OnAction -= BackEvent;
    }

    public void FocusToCurrentTrack()
    {
        // Negating the slot's offset brings that slot to the content's origin; StopMovement
        // cancels leftover scroll inertia that would drift it away.
        scrollRect.content.localPosition = new Vector3(-currentSlot.transform.localPosition.x, -currentSlot.transform.localPosition.y, currentSlot.transform.localPosition.z);
        scrollRect.StopMovement();
    }

    public void ShowClearAnim()
    {
        // Deactivating first makes reactivation restart the animation even if it is already
        // showing.
        clearAnimObj.SetActive(false);
        clearAnimObj.transform.localPosition = currentSlot.transform.localPosition;
        clearAnimObj.SetActive(true);
        // Once set, SwitchClearAnimRequire stops requesting the animation for this track.
        currentSlot.trackData.isClearAnimed = true;
    }

    public void UpdateUI()
    {
        var seasonData = DataClass.Instance.userData.seasonData;
        // seasonNum is zero-based, so 0 displays "1".
        seasonNumText.text = (seasonData.seasonNum + 1).ToString();

        for (int i = 0; i < trackSlot.Length; i++)
        {
            // Slots map by index onto seasonTrack, so seasonTrack needs at least as many entries
            // as trackSlot.
            trackSlot[i].Init(seasonData.seasonTrack[i]);
        }

        if (string.IsNullOrEmpty(DataClass.Instance.userData.retryTrack))
        {
            retryBtnTab.TabSelect(0);
        }
        else
        {
            retryBtnTab.TabSelect(1);
            retryTrackImage.sprite = TrackOriginalData.dict[DataClass.Instance.userData.retryTrack].trackSprite;
        }
    }

    void SelectTrackSlot(TrackSimpleSlot slot)
    {
        DataClass.Instance.gameData.currentGameTrack = slot.trackData.id;
        DataClass.Instance.gameData.currentChallenger = slot.trackData.newChallenger;
        trackModeCardObj.GetComponent<TrackModeSelect>().Init(slot.trackData);
        GameObjectProvider.Instance.StartupObject(trackModeCardObj, null);
    }

    public void ButtonAct_Retry()
    {
        if (string.IsNullOrEmpty(DataClass.Instance.userData.retryTrack))
            return;

        DataClass.Instance.gameData.currentGameTrack = DataClass.Instance.userData.retryTrack;
        DataClass.Instance.gameData.currentGameMode = (GameMode)DataClass.Instance.userData.retryGameMode;
        // Unlike SelectTrackSlot, which takes the track's newChallenger, a retry clears the
        // challenger.
        DataClass.Instance.gameData.currentChallenger = string.Empty;
    }

    void BackEvent()
    {
        // The difficulty panel is checked before the mode card, so the most recently opened popup
        // closes first.
        if (trackDifficultStartObj.activeSelf)
        {
            GameObjectProvider.Instance.QuitObject(trackDifficultStartObj);
        }
        else if (trackModeCardObj.activeSelf)
        {
            GameObjectProvider.Instance.QuitObject(trackModeCardObj);
        }
        else
        {
            GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("BACK");
        }
    }

    public void SwitchClearAnimRequire()
    {
        var trackData = DataClass.Instance.userData.seasonData.GetCurrentTrack();
        if (trackData.isCleared && !trackData.isClearAnimed)
        {
            fsm.SendEvent("CLEAR_ANIM");
        }
    }
}
