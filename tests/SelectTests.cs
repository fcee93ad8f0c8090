/*
 * Drives the title and set-select screens through the host's commands and checks what a user would
 * see, hear and have saved. Each test starts from World.Fresh, which gives it a data folder, an
 * empty capture of printed output and reset engine state. Reusing that folder in a later Fresh and
 * Start acts as an app restart over the same saved data. The private helpers seed scores the way a
 * clear saves them and read labels and child objects by name. Tests that change the server data
 * first take their own copy from World.CopyServer.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The title and select screens, and what runs on every screen, as a user reaches them through the host.
public class SelectTests
{
	// A (re)start from the title into the set list; returns the data folder.
	static string ToList(string sDataPath = null, string sWwwRoot = null)
	{
		// Passing null gets a new temporary folder. Passing an earlier path keeps that folder's
		// saved data, so calling this again acts as a restart rather than a first launch.
		sDataPath = World.Fresh(sDataPath, sWwwRoot);
		World.Start();
		World.Do("click StartButton");
		// The path is returned so a test can restart on the same data later.
		return sDataPath;
	}

	// Scores saved as a clear would save them (set, puzzle, columns 3.. in order).
	static void Scores(string sSetID, string sPuzzleID, params int[] iScores)
	{
		// Column numbers start at 3, so Scores("002", "01", 10, 20, 30, 40) writes columns 3, 4, 5
		// and 6. The scores only reach disk through SaveScoreData on the next line.
		for (int i = 0; i < iScores.Length; i++) World.Dm.SetScore(sSetID, sPuzzleID, 3 + i, iScores[i]);
		World.Dm.SaveScoreData();
	}

	static string[] Names()
	{
		// Reads every active pack-name label in Engine.Objects order, so the array's order is the
		// order the asserts compare against.
		return Engine.Objects.Where(go => go.activeInHierarchy && go.name == "lblPackName").Select(go => go.GetComponent<UILabel>().text).ToArray();
	}

	static GameObject Child(string sObject, string sChild) { return World.Find(sObject).transform.FindChild(sChild).gameObject; }

	static string Text(string sObject, string sChild) { return Child(sObject, sChild).GetComponent<UILabel>().text; }

	/// <summary>
	/// Takes the first UILabel found under the button, which is the caption that the filter test
	/// reads.
	/// </summary>
	static string Caption(string sButton) { return World.Find(sButton).GetComponentInChildren<UILabel>().text; }

	static string Label(string sName) { return World.Get<UILabel>(sName).text; }

	static void Edit(string sFile, string sFrom, string sTo)
	{
		// If sFrom is absent, Replace leaves the file unchanged and the test goes on with the old
		// value.
		File.WriteAllText(sFile, File.ReadAllText(sFile).Replace(sFrom, sTo));
	}

	[Fact]
	public void TitleShowsCoinsAndAdsAndStartOpensTheSetList()
	{
		World.Fresh();
		World.Start();
		// A new player starts with 5 coins. Later tests count up from this number.
		Assert.Equal("5", Label("lblCoin"));
		Assert.Contains("[Ad] AdMob banner show", World.Printed);
		World.Do("click StartButton");
		Assert.Equal("Select", Application.loadedLevelName);
		Assert.NotNull(World.Find("ListItem#3"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoginBonusOnALaterDayAddsItsCoins()
	{
		string sPath = World.Fresh();
		World.Start();
		string sYesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
		// Moves the saved value that holds today's date back one day, so the next start is on a
		// later day than the last visit.
		Edit(sPath + "/PlayerPrefs.txt", "Zsen37dhqh\t" + DateTime.Now.ToString("yyyyMMdd"), "Zsen37dhqh\t" + sYesterday);
		World.Fresh(sPath);
		World.Start();
		Assert.Equal("Day 1", Label("lblDay"));
		// The first bonus day gives 1 coin and shows 5 for the next day. This is why the coin
		// label reads 5 + 1 = 6 after the dialog closes.
		Assert.Equal("1", Label("lblNumCoin"));
		Assert.Equal("5", Label("lblNumCoinNext"));
		PicPuzHost.Commands.Execute("click BonusCloseButton");
		World.Do("click BonusCloseButton");
		Assert.Null(World.Find("objDialogLoginBonus"));
		Assert.Equal("6", Label("lblCoin"));
		World.Fresh(sPath);
		World.Start();
		// A second start on the same day does not show the bonus dialog again.
		Assert.Null(World.Find("objDialogLoginBonus"));
	}

	[Fact]
	public void NotificationAlertShowsOnceAndCloses()
	{
		string sPath = World.Fresh();
		World.Start();
		Assert.StartsWith("If you want to receive a notification", Label("lblMessage"));
		World.Do("click AlertCloseButton");
		Assert.Null(World.Find("objDialogAlert"));
		World.Fresh(sPath);
		World.Start();
		// The notification alert shows only on the first start. After a restart on the same data
		// it stays hidden.
		Assert.Null(World.Find("objDialogAlert"));
	}

	[Fact]
	public void SetListShowsJapaneseNamesClearsBadgeAndNewMark()
	{
		// Reset in the finally block. Tests run one at a time, so the language must not carry over
		// into the next test.
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "Japanese");
		try {
			string sPath = World.Fresh(), sWww = World.CopyServer();
			World.Start();
			Scores("002", "01", 10, 20, 30, 40);
			World.Do("click StartButton");
			World.Do("click ListItem#1");
			World.Do("click BackButton");
			// With the server's index gone, the list after the restart is still expected to show
			// the Japanese names and the clear counts.
			File.Delete(sWww + "/puzzle-content.example/PicPuzZ/Index_V1.txt");
			ToList(sPath, sWww);
			Assert.Equal("どうぶつ", Text("ListItem#1", "lblPackName"));
			Assert.Equal("0/28", Text("ListItem#1", "lblClears"));
			Assert.False(Child("ListItem#1", "objNew").activeSelf);
			Assert.False(Child("ListItem#1", "objBadge").activeSelf);
			// Four scores in columns 3 to 6 of set 002 count as 4/4, which turns its badge on. Its
			// new mark also stays on.
			Assert.Equal("4/4", Text("ListItem#2", "lblClears"));
			Assert.True(Child("ListItem#2", "objBadge").activeSelf);
			Assert.True(Child("ListItem#2", "objNew").activeSelf);
			Assert.Empty(Engine.Errors);
		} finally {
			Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null);
		}
	}

	[Fact]
	public void SortNewestFirstIsSavedAndReloadsTheList()
	{
		string sPath = ToList();
		World.Do("click btnOrderNew");
		Assert.Equal("Landscapes", Label("lblPackName"));
		// The sort button that is in effect is the one shown as disabled.
		Assert.Contains("btnOrderNew: [disabled]", World.Do("show"));
		ToList(sPath);
		Assert.Equal("Landscapes", Label("lblPackName"));
		World.Do("click btnOrderOld");
		Assert.Equal("Animals", Label("lblPackName"));
		Assert.Contains("btnOrderOld: [disabled]", World.Do("show"));
	}

	[Fact]
	public void FilterCyclesAllPlayedNotPlayed()
	{
		string sPath = World.Fresh();
		World.Start();
		Scores("001", "01", 100);
		World.Do("click StartButton");
		World.Do("click btnFilterPlay");
		Assert.Equal("already played", Caption("btnFilterPlay"));
		Assert.Equal(new[] { "Animals" }, Names());
		// The filter state survives the restart. One click then moves it on from "already played"
		// to "not yet played", completing the cycle all → played → not played → all.
		ToList(sPath);
		World.Do("click btnFilterPlay");
		Assert.Equal("not yet played", Caption("btnFilterPlay"));
		Assert.Equal(new[] { "Flowers", "Landscapes" }, Names());
		World.Do("click btnFilterPlay");
		Assert.Equal("all", Caption("btnFilterPlay"));
		Assert.Equal(3, Names().Length);
	}

	[Fact]
	public void HideAndShowCompletedSets()
	{
		string sPath = World.Fresh();
		World.Start();
		Scores("002", "01", 10, 20, 30, 40);
		World.Do("click StartButton");
		World.Do("click btnFilterHideComp");
		// Flowers (set 002, with all four columns scored) is the set that gets hidden. The setting
		// holds across the restart.
		Assert.Equal(new[] { "Animals", "Landscapes" }, Names());
		ToList(sPath);
		Assert.Equal(new[] { "Animals", "Landscapes" }, Names());
		World.Do("click btnFilterHideComp");
		Assert.Equal(3, Names().Length);
	}

	[Fact]
	public void OpenASetShowsThumbnailsAndUnlocksARowAfterAStar()
	{
		string sWww = World.CopyServer();
		ToList(null, sWww);
		World.Do("click ListItem#1");
		string sShown = World.Do("show");
		Assert.Contains("lblNGUIDetailPackName: \"Animals\"", sShown);
		Assert.Contains("2: [enabled]", sShown);
		Assert.Contains("3: [disabled]", sShown);
		// Thumbnail objects are named from 0, but their numbers start at 1: object "6" shows 7 and
		// object "1" shows 2.
		Assert.Equal("7", Text("6", "lblNumber"));
		Assert.Equal("4x4", Text("1", "lblColIcon"));
		// Thumbnail 3 is in a locked row, so the click is refused and the scene does not change.
		Assert.StartsWith("refused", World.Do("click 3"));
		Assert.Equal("Select", Application.loadedLevelName);
		// A score of 1234 in column 4 of puzzle 02 gives it a star. That star unlocks thumbnail 3,
		// while thumbnail 6 stays locked.
		Scores("001", "02", 0, 1234);
		// Even with the set's server folder gone, the thumbnails on reopening still have images.
		Directory.Delete(sWww + "/puzzle-content.example/PicPuzZ/001", true);
		World.Do("click BackButton");
		World.Do("click ListItem#1");
		sShown = World.Do("show");
		Assert.Contains("3: [enabled]", sShown);
		Assert.Contains("6: [disabled]", sShown);
		Assert.Contains("1: [enabled]\n            spriteStar1: sprite Star\n            textureThumb: (has image)\n            lblNumber: \"2\"\n            lblScore: \"1,234\"\n          2:", sShown);
		Assert.DoesNotContain("(no image)", sShown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackFromASetAndHomeFromTheList()
	{
		ToList();
		World.Do("click ListItem#2");
		Assert.Null(World.Find("HomeButton"));
		World.Do("click BackButton");
		string sShown = World.Do("show");
		Assert.Contains("HomeButton", sShown);
		// Back returns from set detail to the list. There HomeButton replaces BackButton and the
		// detail name goes away.
		Assert.DoesNotContain("BackButton", sShown);
		Assert.DoesNotContain("lblNGUIDetailPackName", sShown);
		Assert.Contains("lblPackName: \"Flowers\"", sShown);
		World.Do("click HomeButton");
		Assert.Equal("TitleForAndroid", Application.loadedLevelName);
		Assert.NotNull(World.Find("StartButton"));
	}

	[Fact]
	public void ChooseAPuzzleUnplayedOrThroughTheColumnDialog()
	{
		string sPath = ToList();
		World.Do("click ListItem#1");
		World.Do("click 1");
		Assert.Equal("Game", Application.loadedLevelName);
		// The 4x4 puzzle opens straight into the game because it is unplayed: 4 × 4 = 16 pieces.
		Assert.Equal(16, World.Pieces().Length);
		World.Fresh(sPath);
		World.Start();
		Scores("001", "01", 0, 0, 2500);
		World.Do("click StartButton");
		World.Do("click ListItem#1");
		// This puzzle now has scores, so the click opens the column dialog instead of the game.
		// Column 5 holds 2500 and gets a star. Column 3 holds 0 and has none.
		World.Do("click 0");
		Assert.Equal("2,500", Text("Col5", "lblScore"));
		Assert.True(Child("Col5", "spriteStar").activeSelf);
		Assert.False(Child("Col3", "spriteStar").activeSelf);
		World.Do("click Outside");
		Assert.Null(World.Find("panelDialogSelectPiece"));
		World.Do("click 0");
		World.Do("click Col6");
		Assert.Equal("Game", Application.loadedLevelName);
		// Choosing Col6 gives 36 pieces, compared with 16 for the 4x4 default.
		Assert.Equal(36, World.Pieces().Length);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinButtonOpensTheOfferwallAndAPaidOfferAddsCoins()
	{
		ToList();
		World.Do("click CoinButton");
		Assert.Contains("[Offerwall] Metaps offerwall open", World.Printed);
		Assert.Contains("[Dialog] Rewards: You got 10 coins (Stand-in Offer)", World.Printed);
		// The offer's 10 coins are added to the starting 5.
		Assert.Equal("15", Label("lblCoin"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardShowsTheReportedTotalScore()
	{
		World.Fresh();
		World.OpenGame();
		World.Solve(World.TapToStart());
		// One second passes before Exit, so the solved game has time to report its result before
		// the title reads lblTotalScore.
		World.Do("wait 1");
		World.Do("click ExitButton");
		string sTotal = Label("lblTotalScore");
		Assert.NotEqual("0", sTotal);
		World.Do("click LeaderboardButton");
		Assert.Contains("[Leaderboard] leaderboard: " + sTotal, World.Printed);
	}

	[Fact]
	public void CoinShopAnswersUnpaidAndCloses()
	{
		ToList();
		World.Do("click ShopButton");
		string[] sButtons = { "btnCoin1", "btnCoin2", "btnCoin3", "btnAdsFree", "btnRestore", "btnClose" };
		foreach (string sButton in sButtons.Take(5)) {
			Assert.StartsWith("clicked", World.Do("click " + sButton));
		}
		Assert.Contains("[Billing] purchase swappuz.coin3: store unavailable", World.Printed);
		Assert.Contains("[Billing] purchase swappuz.adsfree: store unavailable", World.Printed);
		Assert.Contains("[Billing] restore: store unavailable", World.Printed);
		// All six buttons must still be enabled, including btnClose, which the loop above does not
		// click.
		Assert.All(sButtons, b => Assert.True(World.Get<UIButton>(b).isEnabled));
		Assert.Null(World.Find("lblLoading"));
		Assert.Equal("5", Label("lblCoin"));
		World.Do("click btnClose");
		Assert.Null(World.Find("panelDialogCoinPurchase"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdsFollowTheConfiguredOrderAndStopWhenAdsFree()
	{
		string sWww = World.CopyServer(), sConfig = sWww + "/ads-config.example/adorder/5022A.txt";
		// The two orders are rewritten so that the title screen and the select screen start with
		// different entries. The checks on the second and third ad lines depend on this.
		Edit(sConfig, "EN TITLE FOOTER\": \"6,2,5,9", "EN TITLE FOOTER\": \"2,6");
		Edit(sConfig, "EN SELECT FOOTER\": \"2,6,9,5", "EN SELECT FOOTER\": \"6,2");
		string sPath = ToList(null, sWww);
		string[] sAds = World.Printed.Split('\n').Where(l => l.StartsWith("[Ad]")).ToArray();
		// Three ad lines are printed: one from the title's order, then the title banner, then the
		// select screen's AdMob banner.
		Assert.Equal(3, sAds.Length);
		Assert.Contains("objNendTitleBanner", sAds[1]);
		Assert.StartsWith("[Ad] AdMob banner show", sAds[2]);
		World.Dm.isAdsFree = true;
		World.Dm.SaveData();
		World.Do("click HomeButton");
		World.Do("click StartButton");
		// After ads-free is saved, going Home and Start again prints no further ad lines.
		Assert.Equal(3, World.Printed.Split('\n').Count(l => l.StartsWith("[Ad]")));
		ToList(sPath, sWww);
		World.Do("click ListItem#1");
		Assert.DoesNotContain("[Ad]", World.Printed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CoinsScoresAndOpenedSetsSurviveARestart()
	{
		string sPath = World.Fresh();
		World.Start();
		Scores("003", "02", 0, 700);
		World.Do("click StartButton");
		World.Do("click CoinButton");
		World.Do("click ListItem#2");
		ToList(sPath);
		// The offer's 10 coins (5 + 10), the 700 score and the opened set all hold after a
		// restart.
		Assert.Equal("15", Label("lblCoin"));
		Assert.Equal("700", Label("lblTotalScore"));
		Assert.Equal("1/16", Text("ListItem#3", "lblClears"));
		Assert.False(Child("ListItem#2", "objNew").activeSelf);
		Assert.True(Child("ListItem#1", "objNew").activeSelf);
		string sPrefs = File.ReadAllText(sPath + "/PlayerPrefs.txt");
		// The coin count and the score key must not appear as plain text in the saved prefs file.
		Assert.DoesNotContain("\t15\n", sPrefs);
		Assert.DoesNotContain("003,02", sPrefs);
	}

	[Fact]
	public void TapsPlaySoundsUnlessSoundIsOff()
	{
		string sPath = ToList();
		World.Do("click ListItem#1");
		World.Do("click BackButton");
		World.Do("click btnOrderNew");
		string[] sSounds = World.Printed.Split('\n').Where(l => l.StartsWith("[Sound]")).ToArray();
		// The four sounds come from StartButton inside ToList (ok), ListItem#1 (ok), BackButton
		// (cancel) and btnOrderNew (rotate).
		Assert.Equal(new[] { "[Sound] ok", "[Sound] ok", "[Sound] cancel", "[Sound] rotate" }, sSounds);
		World.Dm.iSoundOff = 1;
		World.Dm.SaveData();
		ToList(sPath);
		World.Do("click ListItem#1");
		World.Do("click BackButton");
		World.Do("click HomeButton");
		Assert.DoesNotContain("[Sound]", World.Printed);
	}
}
