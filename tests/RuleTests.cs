/*
 * Exercises the DataManager's rules and the scenes built on them: the score table, the encrypted
 * save and its reload, per-column lock lists, login bonus days, row unlocking, set filters, locked
 * pieces and the clear check, the coin confirm dialog, caching of downloads, config reload, ad
 * order and ad rates. Most tests start from World.Fresh; a second World.Fresh with the same data
 * folder plays the part of a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the game rests on: their edges and error paths, through the game's own classes.
public class RuleTests
{
	// A DataManager made as the engine makes it, its config loaded.
	static DataManager NewDm()
	{
		DataManager dm = new GameObject("DataManager").AddComponent<DataManager>();
		// One frame lets the new DataManager load its config before the test uses it.
		Engine.Frame();
		return dm;
	}

	// What the stand-ins print while `a` runs.
	static string Shown(Action a)
	{
		// Output is appended, so what follows the earlier length is what the action printed.
		int n = World.Printed.Length;
		a();
		return World.Printed.Substring(n);
	}

	// The set names in the Select scene's list, top to bottom.
	static string[] Sets()
	{
		// Inactive objects are skipped, so sets hidden by a filter drop out.
		return Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<ListItem>())
			.Where(li => li != null).Select(li => li.lblPackName.text).ToArray();
	}

	static bool[] ThumbsEnabled()
	{
		// The first seven thumbnails, found by their object names "0" to "6".
		return Enumerable.Range(0, 7).Select(i => World.Get<UIButton>(i.ToString()).isEnabled).ToArray();
	}

	[Fact]
	public void ScoreTableGivesTopScoreUpToTheFastestTimeThenOneLessASecondDownToTheMinimum()
	{
		World.Fresh();
		DataManager dm = NewDm();
		// column count → fastest time, top score, minimum score, reward coins
		int[,] table = { { 3, 20, 100, 10, 2 }, { 4, 40, 200, 20, 5 }, { 5, 80, 400, 40, 10 }, { 6, 120, 800, 80, 20 } };
		for (int r = 0; r < 4; r++) {
			int col = table[r, 0], fast = table[r, 1], top = table[r, 2], min = table[r, 3];
			bool isMax;
			Assert.Equal(top, dm.CalcScore(col, 0, out isMax));
			Assert.True(isMax);
			Assert.Equal(top, dm.CalcScore(col, fast, out isMax));
			Assert.True(isMax);
			Assert.Equal(top - 1, dm.CalcScore(col, fast + 1, out isMax));
			Assert.False(isMax);
			// For 3 columns the fastest time is 20 and the scores run 100 to 10. Time 21 gives 99,
			// time 20 + 100 - 10 = 110 reaches 10, and anything slower stays at 10. isMax holds
			// only at or below the fastest time.
			Assert.Equal(min, dm.CalcScore(col, fast + top - min, out isMax));
			Assert.Equal(min, dm.CalcScore(col, fast + top - min + 1, out isMax));
			Assert.Equal(min, dm.CalcScore(col, 100000, out isMax));
			Assert.False(isMax);
			Assert.Equal(table[r, 4], dm.NumOfRewardCoins(col));
		}
	}

	[Fact]
	public void ScoresAndCoinsAreSavedEncryptedAndReadBackWholeAfterARestart()
	{
		string sData = World.Fresh();
		DataManager dm = NewDm();
		Assert.Equal("5", dm.NumOfCoinsForLabel());
		dm.SetScore("001", "01", 3, 100);
		dm.SetScore("001", "01", 6, 80);
		dm.SetScore("001", "02", 5, 0);
		dm.UnlockPuzzle("001", "03");
		dm.SetScore("003", "02", 5, 400);
		dm.SaveScoreData();
		dm.IncreaseCoin(20);
		dm.DecreaseCoin(7);

		// what PlayerPrefs keep is the save string, encrypted
		string sStored = PlayerPrefs.GetString("4f4ezFCsaw", null);
		string sPlain = dm.DecryptString(sStored);
		// Each saved row reads set, puzzle, open flag, then the scores for 3, 4, 5 and 6 columns.
		// A row that is only unlocked has open 1 and zero scores.
		Assert.Contains("001,01,0,100,0,0,80", sPlain);
		Assert.Contains("001,03,1,0,0,0,0", sPlain);
		Assert.Contains("003,02,0,0,0,400,0", sPlain);
		// The stored text does not show the plain rows, and crypting the same plain text again
		// gives the same stored string.
		Assert.DoesNotContain("001,01", sStored);
		Assert.Equal(sStored, dm.CryptString(sPlain));
		// 18 is 5 + 20 - 7.
		Assert.Equal("18", dm.DecryptString(PlayerPrefs.GetString("Ui3jLkdien", null)));
		// longer than the key, and empty
		string sLong = new string('x', 30) + "|001,07,1,1,2,3,4|" + new string('y', 30);
		Assert.NotEqual(sLong, dm.CryptString(sLong));
		Assert.Equal(sLong, dm.DecryptString(dm.CryptString(sLong)));
		Assert.Equal("", dm.DecryptString(dm.CryptString("")));

		World.Fresh(sData);
		dm = NewDm();
		Assert.Equal(new[] { 100, 0, 0, 80 }, dm.GetScores("001", "01"));
		Assert.Equal(80, dm.GetScoreInPuzzleAndCol("001", "01", 6));
		Assert.Equal(180, dm.ScoreInPuzzle("001", "01"));
		// 001/02 was saved with a score of 0: it gives no star but still counts as cleared, so set
		// 001 has 2 clears. Puzzle 01 has scores in two columns, so it has 2 stars.
		Assert.Equal(2, dm.NumOfStarsInPuzzle("001", "01"));
		Assert.Equal(0, dm.NumOfStarsInPuzzle("001", "02"));
		Assert.Equal(2, dm.NumOfClear("001"));
		Assert.Equal(1, dm.NumOfClear("003"));
		Assert.Equal(0, dm.NumOfClear("002"));
		Assert.True(dm.IsOpenInPuzzle("001", "03"));
		// The open flag comes only from UnlockPuzzle; a score alone does not set it.
		Assert.False(dm.IsOpenInPuzzle("001", "01"));
		// 580 = 100 + 80 + 0 + 400 over all saved scores.
		Assert.Equal(580, dm.TotalScore());
		Assert.Equal("18", dm.NumOfCoinsForLabel());
		Assert.True(dm.IsEnoughCoin(18));
		Assert.False(dm.IsEnoughCoin(19));
		// 18 coins less 19 shows "-1".
		Assert.Equal("-1", dm.NumOfDecreasedCoinForLabel(19));
	}

	[Fact]
	public void LockPieceNumbersPicksTheEntryForTheColumnCount()
	{
		World.Fresh();
		DataManager dm = NewDm();
		// Entries are split on '|' and picked by column count from 3 to 6, so the second, empty
		// entry is the one for 4 columns.
		Assert.Equal("5", dm.LockPieceNumbers("5||1:5:21:25|8", 3));
		Assert.Equal("", dm.LockPieceNumbers("5||1:5:21:25|8", 4));
		Assert.Equal("1:5:21:25", dm.LockPieceNumbers("5||1:5:21:25|8", 5));
		Assert.Equal("8", dm.LockPieceNumbers("5||1:5:21:25|8", 6));
		// Counts outside 3 to 6 give an empty string even when an entry exists at that place.
		Assert.Equal("", dm.LockPieceNumbers("1|2|3|4|5", 2));
		Assert.Equal("", dm.LockPieceNumbers("1|2|3|4|5", 7));
		// entries missing at the end
		Assert.Equal("1:9", dm.LockPieceNumbers("1:9", 3));
		Assert.Equal("", dm.LockPieceNumbers("1:9", 4));
		Assert.Equal("", dm.LockPieceNumbers("1|2", 6));
		Assert.Equal("", dm.LockPieceNumbers("", 3));
	}

	[Fact]
	public void LoginBonusPaysMilestonesAndComesOncePerLaterDay()
	{
		string sData = World.Fresh();
		DataManager dm = NewDm();
		int[] counts = { 0, 1, 2, 3, 4, 5, 9, 10, 15, 20, 49, 50, 99, 100, 150, 200 };
		int[] coins = { 0, 1, 5, 1, 1, 5, 1, 10, 5, 10, 1, 20, 1, 50, 20, 50 };
		// Zero gives 0 coins and most counts give 1. The counts 2, 5, 10, 15, 20, 50, 100, 150 and
		// 200 pay 5, 5, 10, 5, 10, 20, 50, 20 and 50.
		for (int i = 0; i < counts.Length; i++) Assert.Equal(coins[i], dm.NumOfBonusCoin(counts[i]));
		dm.iLoginCounter = 8;
		// The coins go by iLoginCounter plus the argument: 8 + 2 = 10, the 10-coin milestone.
		Assert.Equal(10, dm.NumOfBonusCoin(2));
		dm.iLoginCounter = 0;

		// first run: no bonus, but the day counts as the first login
		Assert.False(dm.IsDayOfLoginBonus());
		// The last login day is kept as an integer of the form yyyyMMdd.
		int iToday = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
		Assert.Equal(1, dm.iLoginCounter);
		Assert.Equal(iToday, dm.iLastLoginYMD);
		Assert.False(dm.IsDayOfLoginBonus());

		World.Fresh(sData);
		dm = NewDm();
		Assert.Equal(1, dm.iLoginCounter);
		Assert.False(dm.IsDayOfLoginBonus());
		dm.iLastLoginYMD = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		Assert.True(dm.IsDayOfLoginBonus());
		// After one login, 1 + 1 = 2 pays 5 coins.
		Assert.Equal(5, dm.NumOfBonusCoin(1));
		dm.GotLoginBonus();
		Assert.Equal(2, dm.iLoginCounter);
		// GotLoginBonus counts the day, so a second check on the same day finds no bonus.
		Assert.False(dm.IsDayOfLoginBonus());
	}

	[Fact]
	public void ThumbnailRowOpensOnlyWhenTheRowBeforeHasAStar()
	{
		// a star in row 2 alone: row 2 stays locked, row 3 opens
		World.Fresh();
		World.Start();
		World.Dm.SetScore("001", "05", 3, 10);
		World.Do("click StartButton");
		World.Do("click ListItem#1");
		// Rows hold three thumbnails. Row 1 is always open, row 2 is locked because row 1 has no
		// star, and row 3 opens because puzzle 05 in row 2 has one.
		Assert.Equal(new[] { true, true, true, false, false, false, true }, ThumbsEnabled());
		Assert.True(World.Get<ButtonThumb>("4").objLock.activeSelf);
		Assert.False(World.Get<ButtonThumb>("6").objLock.activeSelf);
	}

	[Fact]
	public void SetListFiltersCombinePlayedAndHideCompleted()
	{
		World.Fresh();
		World.Start();
		DataManager dm = World.Dm;
		dm.SetScore("003", "01", 4, 50);
		for (int c = 3; c <= 6; c++) dm.SetScore("002", "01", c, 10);	// Flowers: its one puzzle, every column
		dm.SaveScoreData();
		World.Do("click StartButton");
		World.Do("click btnFilterPlay");
		// Played shows Flowers and Landscapes, the sets with a score, and Hide completed then
		// drops Flowers. A second tap on the played filter shows only unplayed sets, and a third
		// turns it off, leaving every set that is not completed.
		Assert.Equal(new[] { "Flowers", "Landscapes" }, Sets());
		World.Do("click btnFilterHideComp");
		Assert.Equal(new[] { "Landscapes" }, Sets());
		World.Do("click btnFilterPlay");
		Assert.Equal(new[] { "Animals" }, Sets());
		World.Do("click btnFilterPlay");
		Assert.Equal(new[] { "Animals", "Landscapes" }, Sets());
	}

	[Fact]
	public void ALockedPieceStaysAndOnlyAllHomeAndUprightClears()
	{
		World.Fresh();
		World.OpenGame(1, 1);	// Animals #2: 4x4, pieces 1 and 16 locked
		Dictionary<string, Vector3> homes = World.TapToStart();
		Piece[] pieces = World.Pieces();
		Assert.Equal(new[] { "0", "15" }, pieces.Where(p => p.isLocked).Select(p => p.name).OrderBy(s => s).ToArray());
		Vector3 v1 = World.Find("1").transform.localPosition;
		// a locked piece neither moves nor turns
		World.Do("drag 0 1");
		World.Do("click 0");
		Assert.Equal(homes["0"], World.Find("0").transform.localPosition);
		Assert.Equal(0f, World.Find("0").transform.localEulerAngles.z);
		Assert.Equal(v1, World.Find("1").transform.localPosition);

		// every piece home, one turned: still playing
		Piece turned = World.Find("5").GetComponent<Piece>();
		// Puzzle piece 5 must start turned, so that it can be left as the one wrong piece while
		// all the others are put right.
		if (Upright(turned)) World.Do("click 5");
		foreach (Piece p in pieces.Where(p => !p.isLocked)) {
			// Each tap turns a piece 90 degrees, so at most four taps make it upright.
			for (int k = 0; k < 4 && p != turned && !Upright(p); k++) Step("click " + p.name);
			if (p.transform.localPosition != homes[p.name]) {
				// The piece standing on this one's home is swapped out by dragging onto it.
				Piece there = World.Pieces().First(q => q.transform.localPosition == homes[p.name]);
				Step("drag " + p.name + " " + there.name);
			}
		}
		Engine.Run(2f);
		Assert.All(pieces, p => Assert.Equal(homes[p.name], p.transform.localPosition));
		Assert.False(Upright(turned));
		Assert.Equal(DataManager.GameState.PLAYING, World.Dm.gmstate);
		// With every piece home and one turned, the game goes on and no end panel appears.
		Assert.Null(World.Find("objNGUIContainerGameEnd"));

		for (int k = 0; k < 4 && !Upright(turned); k++) Step("click 5");
		Engine.Run(1f);
		// Only when the last piece is upright does the state become GAMEEND and the end panel
		// show.
		Assert.Equal(DataManager.GameState.GAMEEND, World.Dm.gmstate);
		Assert.NotNull(World.Find("objNGUIContainerGameEnd"));
	}

	static bool Upright(Piece p)
	{
		float z = p.transform.localEulerAngles.z;
		// Half a degree either side of 0 counts as upright.
		return z < 0.5f || 359.5f < z;
	}

	static void Step(string sCommand)
	{
		PicPuzHost.Commands.Execute(sCommand);
		// A short run after each command gives the move or turn time to finish.
		Engine.Run(0.3f);
	}

	[Fact]
	public void ConfirmDialogGreysOKBelowThePriceAndTakesNothing()
	{
		World.Fresh();
		World.OpenGame();
		World.TapToStart();
		DataManager dm = World.Dm;
		dm.DecreaseCoin(1);	// 4 coins, the mini picture costs 5
		World.Do("click btnNGUIHint1");
		Assert.False(World.Get<UIButton>("btnOK").isEnabled);
		Assert.StartsWith("refused", World.Do("click btnOK"));
		Assert.Equal("4", dm.NumOfCoinsForLabel());
		World.Do("click CancelButton");
		Assert.Null(World.Find("panelNGUIDialogConfirm"));
		Assert.Null(World.Find("objNGUIMiniImage"));

		World.Do("click btnNGUIHint2");
		Assert.False(World.Get<UIButton>("btnOK").isEnabled);
		// 4 - 20 = -16, so Hint2 costs 20 coins.
		Assert.Equal("-16", World.Get<UILabel>("lblCoinAfter").text);
		Assert.True(dm.IsEnoughCoin(4));
		Assert.False(dm.IsEnoughCoin(5));
	}

	[Fact]
	public void LoadsComeFromTheCacheOnceCachedAndFromTheServerAfterTheCacheIsDeleted()
	{
		// A private copy of the server folder, so deleting files does not touch the shared one.
		string sWww = World.CopyServer();
		string sData = World.Fresh(null, sWww);
		World.OpenGame(1, 0);
		string sContent = Path.Combine(sWww, "puzzle-content.example/PicPuzZ");
		// With these deleted from the server, the second run can only get them from the cache the
		// first run filled.
		foreach (string f in new[] { "Index_V1.txt", "001/_.txt", "001/01.jpg", "001/th/01.jpg" })
			File.Delete(Path.Combine(sContent, f));

		World.Fresh(sData, sWww);
		World.Start();
		World.Do("click StartButton");
		Assert.Equal(new[] { "Animals", "Flowers", "Landscapes" }, Sets());
		World.Do("click ListItem#1");
		Assert.NotNull(World.Find("6"));
		Assert.NotNull(World.Get<ButtonThumb>("0").textureThumb.mainTexture);
		World.Do("click 0");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(9, World.Pieces().Length);
		Assert.Null(World.Find("lblError"));

		World.Dm.DeleteAllCacheFiles();
		Assert.False(Directory.Exists(Path.Combine(sData, "Cache/picpuz")));
		World.Fresh(sData, sWww);
		World.Start();
		World.Do("click StartButton");
		// With the cache gone and the index no longer on the server, the set list is empty.
		Assert.Empty(Sets());

	}

	[Fact]
	public void ReloadConfigTakesAChangeAndMainThumbImageLoadsThenComesFromTheCache()
	{
		string sWww = World.CopyServer();
		World.Fresh(null, sWww);
		DataManager dm = NewDm();
		Assert.Equal(100, dm.iRewardRatio);
		string sConfig = Path.Combine(sWww, "ads-config.example/adorder/5022A.txt");
		File.WriteAllText(sConfig, File.ReadAllText(sConfig)
			.Replace("http://maker-site-en.example/picpuz/", "http://changed.example/")
			.Replace("\"REWARD RATIO EN\": 100", "\"REWARD RATIO EN\": 40"));
		// The reload takes effect only after a frame; the new share URL and the 40 ratio then
		// replace the old values.
		dm.ReloadConfigFile();
		Engine.Frame();
		Assert.Equal("http://changed.example/", dm.sShareURL);
		Assert.Equal(40, dm.iRewardRatio);

		string sImage = Path.Combine(sWww, "puzzle-content.example/PicPuzZ/001/01.jpg");
		byte[] bytes = File.ReadAllBytes(sImage);
		Texture2D got = null;
		dm.StartCoroutine(dm.LoadMainThumbImage("001", "01.jpg", tx => got = tx));
		Engine.Run(0.1f);
		Assert.Equal(bytes, got.bytes);
		// The first load downloads the image and caches it under temporaryCachePath. The second
		// finds it there after the server file is gone.
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "picpuz/001/01.jpg")));
		File.Delete(sImage);
		got = null;
		dm.StartCoroutine(dm.LoadMainThumbImage("001", "01.jpg", tx => got = tx));
		Engine.Run(0.1f);
		Assert.Equal(bytes, got.bytes);
		got = null;
		dm.StartCoroutine(dm.LoadMainThumbImage("001", "missing.jpg", tx => got = tx));
		Engine.Run(0.1f);
		// A missing image leaves got null and writes no cache file.
		Assert.Null(got);
		Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "picpuz/001/missing.jpg")));

		// no config on the server: nothing loaded
		File.Delete(sConfig);
		World.Fresh(null, sWww);
		// With no config on the server, isConfigLoaded stays false.
		Assert.False(NewDm().isConfigLoaded);
	}

	[Fact]
	public void AdNetworkFollowsPlayCountAndHeaderIsSkippedOnWideScreen()
	{
		World.Fresh();
		World.Start();
		DataManager dm = World.Dm;
		// title order 6,2,5,9
		string[] title = { "AdMob banner show (SMART_BANNER LowerCenter)", "Nend banner show (spot objNendTitleBanner)",
			"Nend banner show (spot objAppBankTitleBanner)", "Adfurikun show (ad 1 ", "AdMob banner show (SMART_BANNER LowerCenter)" };
		for (int i = 0; i < title.Length; i++) {
			dm.iPlayCount = i;
			// Play counts 0 to 3 walk the four title entries, and 4 wraps back to the first. Each
			// call also shows the "ad 0" Adfurikun unit, so exactly two ad lines print.
			string s = Shown(dm.ShowAdsTitle);
			Assert.Contains("[Ad] " + title[i], s);
			Assert.Contains("Adfurikun show (ad 0 ", s);
			Assert.Equal(2, s.Split('\n').Count(l => l.StartsWith("[Ad]")));
		}
		// select order 2,6,9,5, shown only while selecting
		dm.iPlayCount = 0;
		// Select ads show only in the SETSELECT state.
		Assert.Equal("", Shown(dm.ShowAdsSelect));
		dm.gmstate = DataManager.GameState.SETSELECT;
		Assert.Contains("(spot objNendSelectBanner)", Shown(dm.ShowAdsSelect));
		// game order 6,2,5,9: header by play count, footer the next one
		dm.gmstate = DataManager.GameState.LOADING;
		dm.iPlayCount = 1;
		string sGame = Shown(dm.ShowAdsGame);
		Assert.Contains("(spot objNendGameBanner)", sGame);
		// At play count 1 the header takes the second game entry and the footer the next one.
		Assert.Contains("(spot objAppBankGameBannerF)", sGame);
		World.Fresh();
		Screen.SetResolution(768, 1024, true);
		World.Start();
		World.Dm.gmstate = DataManager.GameState.LOADING;
		World.Dm.iPlayCount = 1;
		sGame = Shown(World.Dm.ShowAdsGame);
		// At 768x1024 the header banner is left out and the footer still shows.
		Assert.DoesNotContain("(spot objNendGameBanner)", sGame);
		Assert.Contains("(spot objAppBankGameBannerF)", sGame);
	}

	[Fact]
	public void GameEndInterstitialFollowsItsRateAndTheGiftItsIntervalAndRatio()
	{
		World.Fresh();
		DataManager bare = NewDm();	// config loaded, no ads set up yet
		bare.iPlayCount = 6;
		// A DataManager without ads set up never hits either ad.
		Assert.False(bare.IsHitGameEndInterstitialDisplay());
		Assert.False(bare.IsHitGiftReward());

		World.Fresh();
		World.Start();
		DataManager dm = World.Dm;
		Assert.Equal(2, dm.iRateInsteGameEnd);
		bool[] hits = Enumerable.Range(4, 6).Select(n => { dm.iPlayCount = n; return dm.IsHitGameEndInterstitialDisplay(); }).ToArray();
		// With rate 2, play counts 4 to 9 hit only at 6 and 8. A rate of 0 never hits.
		Assert.Equal(new[] { false, false, true, false, true, false }, hits);
		dm.iPlayCount = 8;
		dm.iRateInsteGameEnd = 0;
		Assert.False(dm.IsHitGameEndInterstitialDisplay());
		dm.iRateInsteGameEnd = 2;

		dm.iRewardInterval = 2;
		Assert.False(dm.IsHitGiftReward());
		Assert.False(dm.IsHitGiftReward());
		// With interval 2 the third call is the first hit. A ratio of 0 then blocks it and 100
		// lets it through.
		Assert.True(dm.IsHitGiftReward());
		dm.iRewardRatio = 0;
		Assert.False(dm.IsHitGiftReward());
		dm.iRewardRatio = 100;
		Assert.True(dm.IsHitGiftReward());
		// Gift amounts stay from 3 to 5 coins.
		for (int i = 0; i < 30; i++) Assert.InRange(dm.numOfGiftRewardCoins(), 3, 5);

		dm.isAdsFree = true;
		// Ads-free turns off both the gift and the end-game interstitial.
		Assert.False(dm.IsHitGiftReward());
		Assert.False(dm.IsHitGameEndInterstitialDisplay());
	}
}
