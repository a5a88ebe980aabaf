/*
 * Exercises the gold shop, the offerwall, the not-enough-credit dialogue, the social buttons and
 * the trophy leaderboard. Billing, Tapjoy and Google Play behaviour is steered through their
 * static fields, which each test sets before building a screen. Wherever gold changes, the result
 * is read after LoadUserData, which shows that the change was saved.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopSocialTests : GameTest
{
	public ShopSocialTests()
	{
		RaceScene.BuildBase();
		// Requests, board and players are static and outlive a test, so they are reset here for
		// every test.
		SocialManager.Instance.requests.Clear();
		GPLeaderBoard.board = new GPLeaderBoard();
		GooglePlayManager.instance.players.Clear();
	}

	static UserData User => DataClass.Instance.userData;

	static Transform Toaster()
	{
		// The toast prefab is added to the provider's list first, so ToasterMessage can create
		// toasts. Toasts appear as children of the returned anchor.
		GameObject msg = RaceScene.Prefab("msgSimpleText");
		msg.AddComponent<MsgSimpleText>().msgText = Ui<Text>(msg, "text");
		PrefabProvider.Instance.prefabs = PrefabProvider.Instance.prefabs.Append(msg).ToArray();
		return RaceScene.SceneObject<ToasterMessage>("toaster", t => t.displayAnchor = Ui<Transform>(t.gameObject, "anchor")).displayAnchor;
	}

	static CreditBuy Shop()
	{
		return RaceScene.SceneObject<CreditBuy>("credit", c => {
			c.freeBtn = Ui<Button>(c.gameObject, "free");
			c.goldSlot = Enumerable.Range(0, 4).Select(i => {
				ShopGoldSlot s = Ui<ShopGoldSlot>(c.gameObject, "slot" + i);
				s.goldText = Ui<Text>(s.gameObject, "gold");
				s.bonusText = Ui<Text>(s.gameObject, "bonus");
				return s;
			}).ToArray();
		});
	}

	[Fact]
	public void ShopPausesShowsPacksAndClosingResumesAndSaves()
	{
		CreditBuy shop = Shop();
		// Opening the shop stops time.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { "1,000", "3,000", "10,000", "30,000" }, shop.goldSlot.Select(s => s.goldText.text));
		// Pack bonuses run 0, 10, 20 and 30 percent.
		Assert.Equal(new[] { "", "+10%", "+20%", "+30%" }, shop.goldSlot.Select(s => s.bonusText.text));
		Assert.False(shop.freeBtn.interactable);
		foreach (int i in new[] { 0, 1, 2, 3 })
			shop.ButtonAct_Buy(i);
		// Closing the shop restarts time and saves, so the reload below succeeds and keeps the
		// gold.
		shop.gameObject.SetActive(false);
		Assert.Equal(1, Time.timeScale);
		Assert.True(DataClass.Instance.LoadUserData());
		Assert.Equal(15700, User.GoldNum);
	}

	// A slot's tap buys (state 0) or retries (state -1) through billing's answer.
	[Theory]
	[InlineData(0, -1, 0, 0)]
	[InlineData(0, 0, 3300, 0)]
	[InlineData(0, -2, 0, -1)]
	[InlineData(-1, 0, 3300, 0)]
	[InlineData(-1, -1, 0, -1)]
	public void GoldPackFollowsTheBillingAnswer(int state, int answer, int gold, int newState)
	{
		Transform toasts = Toaster();
		CreditBuy shop = Shop();
		// Pack 1 is 3,000 plus 10%, which is the 3300 credited in the success rows.
		GoldItemData pack = DataClass.Instance.appData.goldItemData[1];
		pack.state = state;
		PurchaseHandler.nextResult = answer;
		shop.goldSlot[1].ButtonAct_Self();
		// An answer of -1 from state 0 leaves the pack at 0. An answer of -2 sets it to -1, the
		// retry state. A retry answered 0 goes back to 0, while a retry answered -1 stays at -1.
		// Gold is credited only when the answer is 0.
		Assert.Equal(newState, pack.state);
		Step(12);
		Assert.Equal(0, toasts.childCount);
		// No toast after 12 steps. By step 18 a successful buy shows "Gold + 3,000", the amount
		// without the bonus.
		Step(6);
		Assert.Equal(gold > 0 ? "Gold + 3,000" : null, toasts.childCount == 0 ? null : toasts.GetChild(0).GetComponent<MsgSimpleText>().msgText.text);
		DataClass.Instance.LoadUserData();
		Assert.Equal(gold, User.GoldNum);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 250)]
	public void OfferwallGivesTheTapjoyBalance(bool connected, int gold)
	{
		TapjoyManager.Instance.isConnected = connected;
		TapjoyUnity.Tapjoy.balance = 250;
		Toaster();
		GameObject bar = Named("progressBar");
		CreditBuy shop = Shop();
		// The free button is enabled only while connected.
		Assert.Equal(connected, shop.freeBtn.interactable);
		// When connected, the whole 250 balance moves into gold and the Tapjoy balance drops to 0.
		// The progress bar is hidden either way.
		shop.ButtonAct_GotoTapjoy();
		Assert.False(bar.activeSelf);
		Assert.Equal(gold, User.GoldNum);
		Assert.Equal(250 - gold, TapjoyUnity.Tapjoy.balance);
	}

	[Fact]
	public void NotEnoughCreditDialogueOpensTheShopOnItsFirstButton()
	{
		AddDialoguePrefab();
		GameObject credit = Named("credit");
		NotEnoughCredit.PopNotEnoughDig(new DCCost { type = DCCostType.dia });
		Assert.Equal("Not enough diamonds", OpenDialogue().titleText.text);
		// Button 1 closes the dialogue without opening the shop. For gold, button 0 below opens
		// the credit shop and leaves no dialogue.
		OpenDialogue().ButtonAct(1);
		Assert.False(credit.activeSelf);
		NotEnoughCredit.PopNotEnoughDig(new DCCost { type = DCCostType.gold });
		Assert.Equal("Not enough gold", OpenDialogue().titleText.text);
		OpenDialogue().ButtonAct(0);
		Assert.True(credit.activeSelf);
		Assert.Null(OpenDialogue());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SocialButtonsNeedSignIn(bool signedIn)
	{
		AddDialoguePrefab();
		if (signedIn)
			GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		var social = RaceScene.SceneObject<SocialActivator>("social");
		social.ButtonAct_Achieve();
		social.ButtonAct_Leaderboard();
		social.ButtonAct_Share();
		var expected = signedIn ? new[] { "achievement", "leaderboard" } : new string[0];
		// When signed in, achievement and leaderboard are requested. The share request is always
		// sent, and always last.
		Assert.Equal(expected, SocialManager.Instance.requests.SkipLast(1));
		Assert.StartsWith("share ", SocialManager.Instance.requests.Last());
		Assert.Equal(signedIn ? null : "Sign in", OpenDialogue()?.titleText.text);
		if (!signedIn)
		{
			// The sign-in dialogue's first button adds no request, so only the share request
			// remains.
			OpenDialogue().ButtonAct(0);
			Assert.Single(SocialManager.Instance.requests);
		}
	}

	static TrophyRecordUI Trophies(out DCTab tab)
	{
		DCTab t = null;
		var ui = RaceScene.SceneObject<TrophyRecordUI>("trophy", r => {
			t = r.socialTab = Tab(r.gameObject, "tab", 5);
			r.rankEntity = Enumerable.Range(0, 5).Select(i => {
				RecordEntity e = Ui<RecordEntity>(r.gameObject, "rank" + i);
				e.rankText = Ui<Text>(e.gameObject, "rank");
				e.nameText = Ui<Text>(e.gameObject, "name");
				e.scoreText = Ui<Text>(e.gameObject, "score");
				e.highlight = Ui<Transform>(e.gameObject, "hl").gameObject;
				return e;
			}).ToArray();
		});
		tab = t;
		return ui;
	}

	[Fact]
	public void TrophyRecordUploadsScoreAndListsRanksAroundThePlayer()
	{
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		// Seasons with 15 and 10 stars, both cleared, score 100 + 50 = 150, which is what gets
		// uploaded.
		User.gameRecord.seasonRecord[0] = new SeasonRecordData { isCleared = true, starNum = 15 };
		User.gameRecord.seasonRecord.Add(new SeasonRecordData { isCleared = true, starNum = 10 });
		// With 150 the player ranks fourth, between c and d. d has no player entry and shows as
		// "-".
		foreach (var (id, score) in new[] { ("a", 500), ("b", 400), ("c", 300), ("d", 100) })
			GPLeaderBoard.board.SetScore(id, score);
		foreach (string id in new[] { "a", "b", "c", "me" })
			GooglePlayManager.instance.players[id] = new GooglePlayerTemplate { playerId = id, name = id.ToUpper() };
		TrophyRecordUI ui = Trophies(out DCTab tab);
		Assert.Equal(0, ShownTab(tab));
		Assert.Equal(150, GPLeaderBoard.board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).score);
		// Rows start two ranks above the player and run to one below. The fifth row is empty
		// because nobody ranks lower.
		Assert.Equal(new[] { "2", "3", "4", "5", "" }, ui.rankEntity.Select(e => e.rankText.text));
		Assert.Equal(new[] { "B", "C", "ME", "-", "" }, ui.rankEntity.Select(e => e.nameText.text));
		Assert.Equal(new[] { "400", "300", "150", "100", "" }, ui.rankEntity.Select(e => e.scoreText.text));
		Assert.Equal(new[] { false, false, true, false, false }, ui.rankEntity.Select(e => e.highlight.activeSelf));
		// A board on which the player has no score lists from rank 1, no row highlighted.
		var other = new GPLeaderBoard();
		other.SetScore("a", 500);
		// Calls the private handler directly with a board that has no score for the player.
		typeof(TrophyRecordUI).GetMethod("RecieveLeaderboard", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ui, new object[] { 2, other });
		Assert.Equal(new[] { "1", "", "", "", "" }, ui.rankEntity.Select(e => e.rankText.text));
		Assert.DoesNotContain(true, ui.rankEntity.Select(e => e.highlight.activeSelf));
	}

	[Theory]
	[InlineData(GPConnectionState.STATE_CONNECTING, 1)]
	[InlineData(GPConnectionState.STATE_DISCONNECTED, 3)]
	public void TrophyRecordShowsTheSignInState(GPConnectionState state, int shown)
	{
		GooglePlayConnection.state = state;
		TrophyRecordUI ui = Trophies(out DCTab tab);
		// Connecting shows tab 1 and disconnected shows tab 3. The login button shows tab 3 and
		// uploads no score.
		Assert.Equal(shown, ShownTab(tab));
		ui.ButtonActToLogin();
		Assert.Equal(3, ShownTab(tab));
		Assert.Null(GPLeaderBoard.board.GetScore(1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL));
	}
}
