/*
 * Plays whole sessions through the host's typed commands, using World helpers, and checks what the
 * scenes show, print and save. The areas covered are image loading and its network error, the
 * shuffle, dragging, turning, clearing, the two hints, pause, Next, sharing, the end panel and the
 * gift video. Each test starts from World.Fresh and ends by requiring that no error was logged.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Turns any angle into a whole number of degrees from 0 to 359. For example -90 gives ((-90 %
	/// 360) + 360) % 360 = 270, and 359.6 rounds to 360, which the last % 360 turns into 0.
	/// </summary>
	static int Turn(string sPiece)
	{
		float z = World.Find(sPiece).transform.localEulerAngles.z;
		return (int)Math.Round(((z % 360f) + 360f) % 360f) % 360;
	}

	static bool Shown(string sName)
	{
		return World.Find(sName) != null;	// Find sees active objects only
	}

	[Fact]
	public void GameCutsTheImageFromCacheOrServerAndShowsANetworkErrorWithoutIt()
	{
		string sRoot = World.CopyServer();
		World.Fresh(null, sRoot);
		World.OpenGame(1, 1);
		Piece[] pieces = World.Pieces();
		Assert.Equal(16, pieces.Length);
		// OrderBy on length puts "0" before "15". Piece names start at 0, so these are the first
		// and last of the 16.
		Assert.Equal(new[] { "0", "15" }, pieces.Where(p => p.isLocked).Select(p => p.name).OrderBy(s => s.Length));
		// The Overlay child is off on a locked piece and on for an unlocked one.
		Assert.False(World.Find("0").transform.FindChild("Overlay").gameObject.activeSelf);
		Assert.True(World.Find("1").transform.FindChild("Overlay").gameObject.activeSelf);
		Assert.False(Shown("lblError"));
		// Puzzle 02 has already been opened, so the retry still builds its 16 pieces without the
		// server file. Puzzle 01, reached through thumbnail 0 after exiting, has to come from the
		// server, so it builds no pieces and shows the error label.
		string sSet = Path.Combine(sRoot, "puzzle-content.example/PicPuzZ/001");
		File.Delete(Path.Combine(sSet, "02.jpg"));
		File.Delete(Path.Combine(sSet, "01.jpg"));
		World.Do("click PauseButton");
		World.Do("click PauseRetryButton");
		Assert.Equal(16, World.Pieces().Length);
		World.Do("click PauseButton");
		World.Do("click PauseExitButton");
		World.Do("click 0");
		Assert.Empty(World.Pieces());
		Assert.Equal("Network Error. Please confirm your network connection and try again later.", World.Get<UILabel>("lblError").text);
		Assert.True(Shown("lblError"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TapToStartShufflesAroundLockedPiecesAndRunsTheClock()
	{
		World.Fresh();
		World.OpenGame(1, 1);
		Assert.True(Shown("HelpCloseButton"));
		var homes = World.TapToStart();
		Assert.Equal(homes["0"], World.Find("0").transform.localPosition);
		Assert.Equal(homes["15"], World.Find("15").transform.localPosition);
		Assert.Contains(World.Pieces(), p => p.transform.localPosition != homes[p.name]);
		Assert.Contains(World.Pieces(), p => Turn(p.name) != 0);
		Assert.True(World.Get<UIButton>("btnNGUIHint1").isEnabled);
		World.Do("wait 3");
		// The label reads one second more than the wait, so the time run around the earlier
		// commands also counts.
		Assert.Equal("00:04", World.Get<UILabel>("lblNGUIElapsedTime").text);
		World.Do("click PauseButton");
		World.Do("click PauseRetryButton");
		// Retry does not bring the help back; it shows only on the first opening.
		Assert.False(Shown("HelpCloseButton"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DraggingSwapsPiecesButALockedOrEmptyTargetSendsItBack()
	{
		World.Fresh();
		World.OpenGame(1, 1);
		World.TapToStart();
		Vector3 a = World.Find("1").transform.localPosition, b = World.Find("2").transform.localPosition;
		World.Do("drag 1 2");
		Assert.Equal(b, World.Find("1").transform.localPosition);
		Assert.Equal(a, World.Find("2").transform.localPosition);
		Vector3 locked = World.Find("0").transform.localPosition;
		World.Do("drag 1 0");
		Assert.Equal(b, World.Find("1").transform.localPosition);
		Assert.Equal(locked, World.Find("0").transform.localPosition);
		World.Do("drag 1 CompleteImage");
		Assert.Equal(b, World.Find("1").transform.localPosition);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TappingAPieceTurnsIt90Degrees()
	{
		World.Fresh();
		World.OpenGame(1, 1);
		World.TapToStart();
		int iTurn = Turn("1");
		World.Do("click 1");
		Assert.Equal((iTurn + 90) % 360, Turn("1"));
		World.Do("click 0");
		Assert.Equal(0, Turn("0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClearShowsAndSavesTheScoreAndPaysTheTopSpeedReward()
	{
		World.Fresh();
		World.OpenGame(1, 0);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		// A 3x3 clear at top speed scores the top 100 for three columns and pays the 2-coin reward
		// from the score table.
		Assert.Equal("100", World.Get<UILabel>("lblScore").text);
		Assert.Equal("2", World.Get<UILabel>("lblReward").text);
		Assert.True(Shown("objLabelBest"));
		Assert.Equal(100, World.Dm.GetScoreInPuzzleAndCol("001", "01", 3));
		// 7 is the starting 5 coins plus the 2-coin reward.
		Assert.Equal("7", World.Dm.NumOfCoinsForLabel());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hint1ShowsTheMiniPictureForFiveCoinsAndHint2NeedsMore()
	{
		World.Fresh();
		World.OpenGame(1, 0);
		World.TapToStart();
		World.Do("click btnNGUIHint2");
		// Hint2 costs 20 coins, more than the starting 5, so OK is refused. Hint1 costs exactly 5
		// and leaves 0.
		Assert.StartsWith("refused", World.Do("click btnOK"));
		World.Do("click CancelButton");
		World.Do("click btnNGUIHint1");
		Assert.Equal("0", World.Get<UILabel>("lblCoinAfter").text);
		World.Do("click btnOK");
		Assert.True(Shown("objNGUIMiniImage"));
		Assert.Equal("0", World.Dm.NumOfCoinsForLabel());
		World.Do("click objNGUIMiniImage");
		Assert.False(Shown("objNGUIMiniImage"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Hint2ShowsPieceNumbersForThirtySeconds()
	{
		World.Fresh();
		World.Start();
		World.Do("click StartButton");
		World.Do("click CoinButton");
		World.Do("click CoinButton");
		World.Do("click ListItem#1");
		World.Do("click 0");
		World.TapToStart();
		World.Do("click btnNGUIHint2");
		World.Do("click btnOK");
		// Hint2 costs 20 and 5 remain from a start of 5, so the two CoinButton taps must bring in
		// 20.
		Assert.Equal("5", World.Dm.NumOfCoinsForLabel());
		Assert.True(Shown("LabelNumber"));
		Assert.True(World.Get<UIProgressBar>("progressBarHint2").value < 1f);
		Assert.False(World.Get<UIButton>("btnNGUIHint2").isEnabled);
		// The numbers stay for about thirty seconds. The bar drains over that time and is below
		// 0.1 after 27; three more seconds remove the numbers and bar and enable the button again.
		World.Do("wait 27");
		Assert.True(Shown("LabelNumber"));
		Assert.True(World.Get<UIProgressBar>("progressBarHint2").value < 0.1f);
		World.Do("wait 3");
		Assert.False(Shown("LabelNumber"));
		Assert.False(Shown("progressBarHint2"));
		Assert.True(World.Get<UIButton>("btnNGUIHint2").isEnabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PauseStopsTheClockThenResumeRetryAndExitWork()
	{
		World.Fresh();
		World.OpenGame(1, 0);
		World.TapToStart();
		int iPrinted = World.Printed.Length;
		World.Do("click PauseButton");
		// Only the lines printed after the pause tap are searched, so the banner must come from
		// the pause itself.
		Assert.Contains("[Ad] Nend banner show (spot objNendPauseRect)", World.Printed.Substring(iPrinted));
		string sTime = World.Get<UILabel>("lblNGUIElapsedTime").text;
		World.Do("wait 5");
		Assert.Equal(sTime, World.Get<UILabel>("lblNGUIElapsedTime").text);
		World.Do("click ResumeButton");
		Assert.False(Shown("ResumeButton"));
		// After Resume the clock moves again, so its text differs from the paused one.
		Assert.NotEqual(sTime, World.Get<UILabel>("lblNGUIElapsedTime").text);
		World.Do("click PauseButton");
		World.Do("click PauseRetryButton");
		Assert.True(Shown("TapToStart"));
		World.Do("click PauseButton");
		World.Do("click PauseExitButton");
		Assert.Equal("Select", Application.loadedLevelName);
		Assert.NotNull(World.Get<ButtonThumb>("0"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NextGoesOnThroughTheSetAndBackToSelectAfterTheLast()
	{
		World.Fresh();
		World.OpenGame(1, 0);
		// With a score on puzzle 02, Next opens the column dialog the same way a thumbnail tap
		// does. Outside closes it, and Col5 opens #2 at 5x5.
		World.Dm.SetScore("001", "02", 4, 100);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		World.Do("click NextButton");
		Assert.True(Shown("Col3"));
		World.Do("click Outside");
		Assert.False(Shown("Col3"));
		World.Do("click NextButton");
		World.Do("click Col5");
		Assert.Equal("#2", World.Get<UILabel>("lblNumber").text);
		Assert.Equal("5x5", World.Get<UILabel>("lblCol").text);
		World.OpenGame(2, 0);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		World.Do("click NextButton");
		// Clearing the puzzle World.OpenGame(2, 0) opens leaves nothing for Next, so it returns to
		// Select.
		Assert.Equal("Select", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ShareSendsTextUrlAndCapturePath()
	{
		string sData = World.Fresh();
		World.OpenGame(1, 0);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		World.Do("click ShareButton");
		// The shared image is capt.png in the data folder, the same file the end panel's
		// screenshot writes.
		Assert.Contains("[Share] text=I solved a picture puzzle in PicPuz! #PicPuz url=http://maker-site-en.example/picpuz/ image=" + sData + "/capt.png", World.Printed);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloseOpenShrinksTheEndPanelCapturesTheScreenAndHidesTheHintForGood()
	{
		string sData = World.Fresh();
		World.OpenGame(1, 0);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		Assert.True(Shown("lblCloseMsg"));
		World.Do("click btnCloseOpen");
		Assert.True(Shown("lblScoreMini"));
		// Closing fades the window out and swaps the button to "Expand". Opening restores full
		// alpha and "Minus".
		Assert.True(World.Get<UIWidget>("Window").alpha < 0.01f);
		Assert.Equal("Expand", World.Get<UISprite>("btnCloseOpen").spriteName);
		Assert.Contains("[Screen] screenshot saved to " + Path.Combine(sData, "capt.png"), World.Printed);
		World.Do("click btnCloseOpen");
		Assert.Equal("Minus", World.Get<UISprite>("btnCloseOpen").spriteName);
		Assert.Equal(1f, World.Get<UIWidget>("Window").alpha);
		World.Do("click RetryButton");
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		Assert.True(Shown("lblScore"));
		// After btnCloseOpen has been used once, the close hint stays hidden on later clears.
		Assert.False(Shown("lblCloseMsg"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AClearWithoutRewardOffersAGiftVideoThatPaysCoins()
	{
		World.Fresh();
		World.OpenGame(1, 0);
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		// The first clear pays a reward, so no gift is offered.
		Assert.False(Shown("btnGift"));
		World.Do("click RetryButton");
		World.Solve(World.TapToStart());
		World.Do("wait 3");
		// A second clear at the same column pays no reward, so the gift button appears. Its amount
		// reads "??" until the video has played.
		Assert.False(Shown("lblReward"));
		Assert.Equal("7", World.Dm.NumOfCoinsForLabel());
		Assert.Equal("??", World.Get<UILabel>("lblGiftRewardCoin").text);
		World.Do("click btnGift");
		Assert.Contains("[Ad] Unity Ads video show (zone rewardedVideoZone)", World.Printed);
		int iGift = int.Parse(World.Get<UILabel>("lblGiftRewardCoin").text);
		Assert.InRange(iGift, 3, 5);
		Assert.Equal((7 + iGift).ToString(), World.Dm.NumOfCoinsForLabel());
		Assert.Empty(Engine.Errors);
	}
}
