/*
 * Acts as the app-wide singleton that holds player state, saves it in PlayerPrefs, downloads and
 * caches puzzle content, and decides which banner and interstitial ads appear. Awake restores
 * saved values, with coins and scores passed through CryptString and DecryptString. LoadData then
 * starts ConnectConfigFile, whose JSON supplies share text, the index version, gift settings and
 * per-screen ad order lists. ConnectIndexFile and ConnectPuzzleInfoFile build the set and puzzle
 * lists from a copy under temporaryCachePath/picpuz when present, otherwise downloading from
 * URL_BASE and writing that copy. InitAd must run before any ShowAds* call has an effect. The
 * screen-level ShowAds* methods check gmstate and ads-free status, call HideAdAll, then pick one
 * network code from their order list by iPlayCount.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

//++++++++++++++++++++++++++++++++++++++++++
// DataManager
//++++++++++++++++++++++++++++++++++++++++++
public class DataManager : SingletonMonoBehaviour<DataManager>
{
	/// <summary>
	/// Screen or phase of play; the ShowAds* methods compare gmstate against these values to decide
	/// whether their ad slot may appear at all.
	/// </summary>
	public enum GameState
	{
		TITLE,
		SETSELECT,
		PUZZLESELECT,
		LOADING,
		READY,
		SHUFFLE,
		PLAYING,
		PAUSE,
		GAMEEND
	}
	
	//++++++++++++++++++++++++++++++++++++++++++
    // Constant
    //++++++++++++++++++++++++++++++++++++++++++ 
    const string KEY_DATA_SAVED	= "nT2VEFEiuE";
	/// <summary>
	/// PlayerPrefs key names, together with KEY_DATA_SAVED above; each value is the stored key, so
	/// changing one makes the earlier saved entry unreachable and LoadData falls back to that
	/// field's default.
	/// </summary>
	const string KEY_USER_ID	= "Uj3jv8kqok";
	const string KEY_USER_PW	= "u3qBnei83A";
	const string KEY_SUBSCR_ALERT = "Xuje829qnm";
	const string KEY_SOUND_OFF = "i5Ednh7mbd";
	const string KEY_PLAY_COUNT	 = "iJMjW4K5md";
	const string KEY_SCOREDATA   = "4f4ezFCsaw";
    const string KEY_BG_TAP_DATE = "wQSKrAX8fr";
	const string KEY_LATEST_IDX_VER = "Uhek83Nvbs";
	const string KEY_SORT_ORDER = "Ki3yhnvbeu";
	const string KEY_FILTER_PLAY = "Jkei278HHj";
	const string KEY_FILTER_COMP = "pLoei128ue";
	const string KEY_LOGIN_COUNT = "Ky327Bnviq";
	const string KEY_LAST_LOGIN_YMD = "Zsen37dhqh";
	const string KEY_VIEWED_SETIDS	= "Mw19Bhfeiu";
	const string KEY_COIN	= "Ui3jLkdien";
	const string KEY_ADSFREE	= "Jkfiej3io3";
	const string KEY_BG_NUMBER = "Ujqh37dVhk";
	const string KEY_INSTE_COUNTER = "Lkeu3hfbne";
	const string KEY_CLOSE_MSG_HIDE = "Keinj3jfhq";
	/// <summary>
	/// Key XORed position by position over the coin and score strings in CryptString and
	/// DecryptString; changing it makes strings already saved decode to different bytes.
	/// </summary>
	const string CRYPT_KEY = "CRYPT_KEY_PLACEHOLDER";
	/// <summary>
	/// Coin balance granted on the first run, when LoadData finds no saved-data flag.
	/// </summary>
	const int INIT_NUM_COIN = 5;
	/// <summary>
	/// Source of the JSON config read by ConnectConfigFile; the Test variant on the next line is
	/// used instead while isTestMode is true.
	/// </summary>
	const string configURL = "http://ads-config.example/adorder/5022A.txt";
	const string configURLTest = "http://ads-config.example/adorder/5022Test.txt";
	/// <summary>
	/// Media IDs passed to ShowRelative by the ShowZucks* methods; the game header and footer share
	/// one value, as do pause and end.
	/// </summary>
	const string zucksMediaIDTitle = "YOUR_ZUCKS_MEDIA_ID_1";
	const string zucksMediaIDSelect = "YOUR_ZUCKS_MEDIA_ID_2";
	const string zucksMediaIDGame = "YOUR_ZUCKS_MEDIA_ID_3";
	const string zucksMediaIDGameF = "YOUR_ZUCKS_MEDIA_ID_3"; //  gamefooter
	const string zucksMediaIDPause = "YOUR_ZUCKS_MEDIA_ID_4";
	const string zucksMediaIDEnd = "YOUR_ZUCKS_MEDIA_ID_4";
	
	/// <summary>
	/// Set true in LoadData when the system language is Japanese; it selects the JP config keys,
	/// the Japanese strings and index names, and the ShowImoba* banner methods and the launch
	/// pop-up return unless it is true.
	/// </summary>
	public bool isJP = false;
	/// <summary>
	/// Set by InitScreenScale when the screen is wider than 5 inches; it lets pause and end
	/// rectangles appear even when isNoHeaderAd is true.
	/// </summary>
	public bool isIPad = false;
	public bool isScale2x = false;
	public bool isScale3x = false;
	public bool isNativeCheckOK = false;
	/// <summary>
	/// Becomes true only after ConnectConfigFile has read every config value; a failed download
	/// leaves it false.
	/// </summary>
	public bool isConfigLoaded = false;
	
	public readonly string WASABI_HP_JP = "http://maker-site.example/work/";
	public readonly string WASABI_HP_EN = "http://maker-site-en.example/";
	
	/// <summary>
	/// Root URL for the index file, per-set puzzle info files and images; each downloaded file is
	/// kept under temporaryCachePath/picpuz with a matching relative path.
	/// </summary>
	readonly string URL_BASE = "http://puzzle-content.example/PicPuzZ/";
	/// <summary>
	/// Index file prefix; ConnectIndexFile appends iLatestIndexVersion and .txt, so version 3 reads
	/// Index_V3.txt.
	/// </summary>
	readonly string FILE_INDEX = "Index_V";
	
	public readonly int HINT_MINI_COIN = 5;
	public readonly int HINT_NUMBER_COIN = 20;
	public readonly int HINT_NUMBER_SEC = 30;
	public readonly string CAPTURE_FILENAME = "capt.png";
	
	/// <summary>
	/// Play-count divisor from config for game-end interstitials; 0 turns them off in
	/// IsHitGameEndInterstitialDisplay before any modulo is taken.
	/// </summary>
	public int iRateInsteGameEnd = 0;
	/// <summary>
	/// Play-count divisor from config for the launch pop-up in ShowImobaAdsPopUp; 0 or less turns
	/// it off.
	/// </summary>
	public int iAdLaunchPopUpRate = 0;
	
	//++++++++++++++++++++++++++++++++++++++++++
    // Configurable Strings
    //++++++++++++++++++++++++++++++++++++++++++
    public string sAppVersion = string.Empty;	               
    /// <summary>
    /// Leaderboard passed to Social.ReportScore; nothing in this class assigns it.
    /// </summary>
    public string leaderboardID = string.Empty;     
    /// <summary>
    /// Share text and URL read from the JP or EN config key by isJP; StringForShare returns the
    /// format unchanged.
    /// </summary>
    public string sShareFormat = string.Empty;                
    public string sShareURL = string.Empty; 
    public string sSubmitVersion = string.Empty;      
    /// <summary>
    /// Raw comma-separated network codes per screen as read from config; the split adOrder* arrays
    /// are what the ShowAds* methods actually use.
    /// </summary>
    public string sAdOrderTitle = string.Empty;           
    public string sAdOrderSelect = string.Empty;        
    public string sAdOrderGame = string.Empty;        
    public string sAdOrderPause = string.Empty;        
    public string sAdOrderEnd = string.Empty;        
    public string sAdOrderInste = string.Empty;        
	/// <summary>
	/// Gift settings from config: iRewardRatio is a percent chance compared with a roll of 0 to 99,
	/// iRewardInterval is how many IsHitGiftReward calls are refused first, and sRewardCoin holds
	/// min,max coins.
	/// </summary>
	public int iRewardRatio = 0;
	public int iRewardInterval = 0;
	public string sRewardCoin = string.Empty;
    
	/// <summary>
	/// Screen height divided by 320, recomputed in InitScreenScale; a 640-pixel-high screen gives
	/// 2.0.
	/// </summary>
	public float fScaleForGUI = 2.0f;
    
    //++++++++++++++++++++++++++++++++++++++++++
    // User Data
    //++++++++++++++++++++++++++++++++++++++++++
    public int iSubscrAlert = 0;  
    public int iSoundOff = 0;  
	public int iPlayCount = 0;
	public string sUserID = string.Empty;
	public string sUserPW = string.Empty;
	/// <summary>
	/// Version of the puzzle set index; loaded from PlayerPrefs, overwritten by the config, and
	/// used to name both the cached and the downloaded index file.
	/// </summary>
	public int iLatestIndexVersion = 1;
	public int iBGNumber = 1; 
	/// <summary>
	/// Four scoring rows, one per column count 3 to 6, addressed as iCol-3 by CalcScore and
	/// NumOfRewardCoins.
	/// </summary>
	private ScoreTable[] scoreTable = new ScoreTable[4];
	
	/// <summary>
	/// List sort and filter choices, written by SaveData; the first-run branch of LoadData marks 0
	/// as release order, all sets, and completed sets shown.
	/// </summary>
	public int iSortOrder = 0;
	public int iFilterPlay = 0;
	public int iFilterComp = 0;
	/// <summary>
	/// Login count and last login day as a yyyyMMdd integer; IsDayOfLoginBonus reads them and
	/// GotLoginBonus updates them.
	/// </summary>
	public int iLoginCounter = 0;
	public int iLastLoginYMD = 0;
	/// <summary>
	/// Rotates ShowAdsInterstitial through adOrderInste and is saved, so the rotation continues
	/// across launches.
	/// </summary>
	public int iInsteCounter = 0;
	public int iCloseMsgHide = 0;
	
	/// <summary>
	/// Coin balance; changed only through IncreaseCoin and DecreaseCoin, which store it at once in
	/// its XORed Base64 form.
	/// </summary>
	private int iCoin = 0;
	
	/// <summary>
	/// Checked by ReportScore; scores are sent only while this is true.
	/// </summary>
	public bool isSocialSuccess = false;
	
	/// <summary>
	/// Lookup tables for LocalStr, filled once by AddDicJapanese during Awake.
	/// </summary>
	private System.Collections.Hashtable dicJapanese;
	private System.Collections.Hashtable dicEnglish;
	
    public bool isAdsFree = false;
    public bool isTestMode = false;
	
	/// <summary>
	/// Puzzle sets parsed from the index file; a non-empty list makes CallConnectIndexFile skip
	/// loading.
	/// </summary>
	List<PuzzleSetInfo> listPuzzleSetInfo;
	/// <summary>
	/// Puzzles of the current set; emptied before each ConnectPuzzleInfoFile run and by
	/// DeleteAllCacheFiles.
	/// </summary>
	List<PuzzleInfo> listPuzzleInfo;
	
    /// <summary>
    /// Created by SetScoreData during LoadData; every score query and update in this class
    /// delegates to it, so none may run before LoadData.
    /// </summary>
    public ScoreManager scoreMng = null;
	/// <summary>
	/// Current set and puzzle selection; Awake sets defaults and ConnectPuzzleInfoFile builds its
	/// file name from sSetID and iPuzzleFileVersion.
	/// </summary>
	public string sSetID = string.Empty;
	public string sPuzzleID = string.Empty;
	public int iPuzzleFileVersion = 1;
	public int iPuzzleImageVersion = 1;
	public string sLockPieces = string.Empty;
	public int iLastListIndex = 0;
	
	public int iPuzzleNumber = 0;
	public int iPuzzleCol = 0;
	
	public float fScrollAmountOfPuzzleList = 0;
	public float fScrollAmountOfPuzzleSetList = 0;
	
	/// <summary>
	/// Used as a set of set IDs the player has opened; every value is "1" and only the keys matter.
	/// </summary>
	private Dictionary<string, string> dicViewedSetIDs;
	
	/// <summary>
	/// Current phase; each screen's ShowAds* method shows nothing unless this matches a state it
	/// serves.
	/// </summary>
	public GameState gmstate = GameState.TITLE;
	/// <summary>
	/// Set at the end of InitAd; HideAdAll and all ShowAds* methods do nothing while it is false.
	/// </summary>
	public bool isInitAd = false;
	
	/// <summary>
	/// Network codes split from the config strings; null until ConnectConfigFile succeeds, which
	/// makes the matching ShowAds* method return.
	/// </summary>
	private string[] adOrderTitle;
	private string[] adOrderSelect;
	private string[] adOrderGame;
	private string[] adOrderPause;
	private string[] adOrderEnd;
	private string[] adOrderInste;
	
	/// <summary>
	/// View IDs returned by IMobileSdkAdsUnityPlugin.show for each slot; 0 means the view is not
	/// yet created, so each ShowImoba* method creates it once and afterwards only toggles
	/// visibility.
	/// </summary>
	private int iAdViewIDTitleBanner = 0;
	private int iAdViewIDSelectBanner = 0;
	private int iAdViewIDGameBannerF = 0;
	private int iAdViewIDGameBanner = 0;
	private int iAdViewIDGamePause = 0;
	private int iAdViewIDGameEnd = 0;
	
	//++++++++++++++++++++++++++++++++++++++++++
	// ADs
	//++++++++++++++++++++++++++++++++++++++++++
	
	public GameObject objNendTitleBanner;
	/// <summary>
	/// Public scene objects; InitNendAds and InitAppBankAds fetch a NendAdBanner component from
	/// each, so all of them must be set before InitAd runs.
	/// </summary>
	public GameObject objNendSelectBanner;
	public GameObject objNendGameBanner;
	public GameObject objNendGameBannerF;
	public GameObject objNendPauseRect;
	public GameObject objNendEndRect;
	
	/// <summary>
	/// Banner components fetched in InitNendAds; the hide helper skips any that are null and the
	/// show helper logs instead.
	/// </summary>
	NendUnityPlugin.AD.NendAdBanner scriptNendTitleBanner;
	NendUnityPlugin.AD.NendAdBanner scriptNendSelectBanner;
	NendUnityPlugin.AD.NendAdBanner scriptNendGameBanner;
	NendUnityPlugin.AD.NendAdBanner scriptNendGameBannerF;
	NendUnityPlugin.AD.NendAdBanner scriptNendPauseRect;
	NendUnityPlugin.AD.NendAdBanner scriptNendEndRect;
	
	/// <summary>
	/// The AppBank objects also carry a NendAdBanner component, fetched in InitAppBankAds.
	/// </summary>
	public GameObject objAppBankTitleBanner;
	public GameObject objAppBankSelectBanner;
	public GameObject objAppBankGameBanner;
	public GameObject objAppBankGameBannerF;
	public GameObject objAppBankPauseRect;
	public GameObject objAppBankEndRect;
	
	NendUnityPlugin.AD.NendAdBanner scriptAppBankTitleBanner;
	NendUnityPlugin.AD.NendAdBanner scriptAppBankSelectBanner;
	NendUnityPlugin.AD.NendAdBanner scriptAppBankGameBanner;
	NendUnityPlugin.AD.NendAdBanner scriptAppBankGameBannerF;
	NendUnityPlugin.AD.NendAdBanner scriptAppBankPauseRect;
	NendUnityPlugin.AD.NendAdBanner scriptAppBankEndRect;
	
	/// <summary>
	/// Banner objects for the ShowZucks* methods, which act only while the field is non-null.
	/// </summary>
	private ZucksAdNetworkBanner zucksTitleBanner;
	private ZucksAdNetworkBanner zucksSelectBanner;
	private ZucksAdNetworkBanner zucksGameBanner;
	private ZucksAdNetworkBanner zucksGameBannerF;
	private ZucksAdNetworkBanner zucksPauseRect;
	private ZucksAdNetworkBanner zucksEndRect;
	
	/// <summary>
	/// Guards InitAdMobAds so banners and event listeners are created once; the AdMob show and hide
	/// helpers return while it is false.
	/// </summary>
	private bool isInitAdMob = false;
	private GoogleMobileAdBanner adMobBannerTitleFooter;
	private GoogleMobileAdBanner adMobBannerSelectFooter;
	private GoogleMobileAdBanner adMobBannerGameHeader;
	private GoogleMobileAdBanner adMobBannerGameFooter;
	private GoogleMobileAdBanner adMobBannerPauseRect;
	private GoogleMobileAdBanner adMobBannerEndRect;
	/// <summary>
	/// True between the interstitial-loaded and interstitial-opened events;
	/// RequestAdMobInterstitial loads only while it is false and ShowAdMobInterstitial shows only
	/// while it is true.
	/// </summary>
	public bool isInterstisialsAdReady = false;

	/// <summary>
	/// Publisher, media and spot IDs; InitImobaileADs replaces all of them except the publisher ID
	/// before registering the spots.
	/// </summary>
	private string sImobaPubID = "YOUR_IMOBILE_PUB_ID";
	private string sImobaMediaID = "YOUR_IMOBILE_MEDIA_ID_1";
	private string sImobaSpotTitleBanner = "YOUR_IMOBILE_SPOT_TITLE_1";
	private string sImobaSpotSelectBanner = "YOUR_IMOBILE_SPOT_SELECT_1";
	private string sImobaSpotGameBanner = "YOUR_IMOBILE_SPOT_GAME_1";
	private string sImobaSpotGameBannerF = "YOUR_IMOBILE_SPOT_GAMEF_1";
	private string sImobaSpotPause = "YOUR_IMOBILE_SPOT_PAUSE_1";
	private string sImobaSpotEnd = "YOUR_IMOBILE_SPOT_END_1";
	private string sImobaSpotInste = "YOUR_IMOBILE_SPOT_INSTE_1";
	private string sImobaSpotPopUp = "YOUR_IMOBILE_SPOT_POPUP_1";
	
	// Ad Header
	public bool isNoHeaderAd = true;
	
	// AdScale
	public AdfurikunUtility scriptAdfuri;
	
	/// <summary>
	/// Counts IsHitGiftReward calls in memory only, so it starts from 0 on every launch.
	/// </summary>
	private int iRewardIntervalCounter = 0; //ギフトカウンター
	/// <summary>
	/// Two entries, min and max, split from sRewardCoin; null until the config loads.
	/// </summary>
	private string[] rewardCoinsMinMax;
	
	
	//++++++++++++++++++++++++++++++++++++++++++
	public readonly string UNITY_AD_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Zone names for the Advertisement API; IsReadyUnityAdRewarded checks the rewarded one.
	/// </summary>
	public readonly string UNITY_AD_ZONE_NON_REWARDED = "defaultZone";
	public readonly string UNITY_AD_ZONE_REWARDED = "rewardedVideoZone";

	
	/// <summary>
	/// Keeps a single instance: a second copy removes itself, while the first survives scene loads,
	/// prepares the cache root, score tables, default selection and strings, then calls LoadData to
	/// restore saved values and start the config download.
	/// </summary>
	public void Awake()
	{
		if( this != Instance )
		{
			// Destroy(this) removes only this component, not the GameObject it sits on.
			Destroy( this );
			
			return;
		}
		
		// Keeps this object, and with it the coroutines it runs, alive across scene changes.
		DontDestroyOnLoad( this.gameObject );
		
		// Creates temporaryCachePath/picpuz before anything writes into it; ConnectIndexFile
		// writes its file directly there without creating the folder.
		CreateDirectoryForCacheRoot(); //Cache
		
		listPuzzleSetInfo = new List<PuzzleSetInfo>();
		
		listPuzzleInfo = new List<PuzzleInfo>();
		
		// One ScoreTable per column count: index 0 serves 3 columns, up to index 3 for 6 columns.
		scoreTable[0] =new ScoreTable(20, 100, 10, 2);
		scoreTable[1] =new ScoreTable(40, 200, 20, 5);
		scoreTable[2] =new ScoreTable(80, 400, 40, 10);
		scoreTable[3] =new ScoreTable(120, 800, 80, 20);
		
		// Default selection, kept until a screen picks another set and puzzle.
		sSetID = "001";
		sPuzzleID = "07";
		iPuzzleNumber = 7;
		iPuzzleCol = 3;
		sLockPieces = string.Empty;
				
		AddDicJapanese();
		
		LoadData();
	}

	/// <summary>
	/// Starts the offerwall SDK and hooks its point and error events, then measures the screen; it
	/// runs after Awake, so LoadData has already set isJP for the reward dialog.
	/// </summary>
	void Start()
	{
		new MetapsAnalyticsScript.Offerwall("YOUR_METAPS_APP_ID").SetUseReceiver(true).SetTestMode(false).Initialize();
		// Each time points arrive, MetapsRetrievePoints credits them as coins.
		MetapsAnalyticsScript.retrievePoints += MetapsRetrievePoints;
		MetapsAnalyticsScript.finalizeOfferOnError += MetapsFinalizeOfferOnError;
		
		InitScreenScale();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
	}
	
	void Update()
	{
	}
	
	//Metaps
	public void MetapsRetrievePoints(int points, MetapsAnalyticsScript.Offer offer) {
		// Credits and saves the points before any UI work, so the balance is kept even when no
		// coin display is found.
		IncreaseCoin(points);
		
		string ttl = isJP ? "報酬" : "Rewards";
		string msg = isJP ? points + "コイン 得ました。" : "You got " + points + " coins";
		string appName = "\n(" + offer.AppName + ")";
		
		AndroidMessage objMessage = AndroidMessage.Create(ttl, msg + appName);
		// Asks whichever coin display is in the current scene to redraw; both controller names are
		// tried because either screen may be open, and a missing one is only logged.
		GameObject objSetSelectController = GameObject.Find ("TitleController");
		if (objSetSelectController != null){
			objSetSelectController.SendMessage("DrawNumCoin");
		}else{
			Debug.Log ("TitleController is not found");
		}
		objSetSelectController = GameObject.Find ("SelectPuzzleSetController");
		if (objSetSelectController != null){
			objSetSelectController.SendMessage("DrawNumCoin");
		}else{
			Debug.Log ("SelectPuzzleSetController is not found");
		}
	}
	
	public void MetapsFinalizeOfferOnError(MetapsAnalyticsScript.Offer offer) {
		Debug.Log("MetapsFinalizeOfferOnError:" + offer.AppName + "  [" + offer.OfferStatus.ToString() + "]");
	}
	
	/// <summary>
	/// Opens the offerwall only once the SDK reports it is initialized; otherwise shows a localized
	/// not-ready dialog.
	/// </summary>
	public void ShowMetapsOfferBoard(){
		if (MetapsAnalyticsScript.Offerwall.IsInitialized ()) {
			MetapsAnalyticsScript.Offerwall.Launch(string.Empty, string.Empty);
		} else {
			string msg = isJP ? "準備中です。しばらくしてから再度お試しください。" : "Not Ready";
			AndroidMessage objMessage = AndroidMessage.Create(string.Empty, msg);
		}
	}
	
	/// <summary>
	/// Writes the plain settings and counters plus the saved flag that LoadData checks; coins,
	/// scores and viewed set IDs are not written here but through their own save methods.
	/// </summary>
	public void SaveData()
	{
		// Marks saved data as present, so later launches take the else branch of LoadData.
		PlayerPrefs.SetInt(KEY_DATA_SAVED, 1);
		
		PlayerPrefs.SetString(KEY_USER_ID, sUserID);
		PlayerPrefs.SetString(KEY_USER_PW, sUserPW);
		PlayerPrefs.SetInt(KEY_SUBSCR_ALERT, iSubscrAlert);
		PlayerPrefs.SetInt(KEY_SOUND_OFF, iSoundOff);
		PlayerPrefs.SetInt(KEY_PLAY_COUNT, iPlayCount);
		PlayerPrefs.SetInt(KEY_LATEST_IDX_VER, iLatestIndexVersion);
		
		PlayerPrefs.SetInt(KEY_SORT_ORDER, iSortOrder);
		PlayerPrefs.SetInt(KEY_FILTER_PLAY, iFilterPlay);
		PlayerPrefs.SetInt(KEY_FILTER_COMP, iFilterComp);
		PlayerPrefs.SetInt(KEY_LOGIN_COUNT, iLoginCounter);
		PlayerPrefs.SetInt(KEY_LAST_LOGIN_YMD, iLastLoginYMD);
		PlayerPrefs.SetInt(KEY_BG_NUMBER, iBGNumber);
		
		PlayerPrefs.SetInt(KEY_INSTE_COUNTER, iInsteCounter);
		
		PlayerPrefs.SetInt(KEY_ADSFREE, isAdsFree ? 1 : 0);
		
		PlayerPrefs.SetInt(KEY_CLOSE_MSG_HIDE, iCloseMsgHide);
	}
	
	
	/// <summary>
	/// Stores viewed set IDs as one comma-joined string built by StringViewedSetIDForSave.
	/// </summary>
	public void SaveViewedIDData()
	{
		PlayerPrefs.SetString(KEY_VIEWED_SETIDS, StringViewedSetIDForSave());
	}
	
	/// <summary>
	/// Serializes every score through ScoreManager, then XORs and Base64-encodes the text with
	/// CryptString before storing it.
	/// </summary>
	public void SaveScoreData()
	{
		string sScoreDataString = scoreMng.StringSaveDataSet();
		Debug.Log("SaveScoreData:" + sScoreDataString);
		string sCryptString = CryptString(sScoreDataString);
		PlayerPrefs.SetString(KEY_SCOREDATA, sCryptString);
	}
	
    /// <summary>
    /// Stores the balance as its decimal text passed through CryptString; SetCoinData reverses this
    /// on load.
    /// </summary>
    public void SaveCoinData()
    {
		string sScoreDataString = iCoin.ToString();
		string sCryptString = CryptString(sScoreDataString);
		PlayerPrefs.SetString(KEY_COIN, sCryptString);
    }

    /// <summary>
    /// On the first run it resets every setting to its default, grants INIT_NUM_COIN coins and
    /// saves at once; otherwise it reads each key back. Both paths then rebuild the score manager
    /// and viewed-set table, detect the language and start ConnectConfigFile, which must come after
    /// isJP is set because the config keys it reads depend on it.
    /// </summary>
    public void LoadData()
	{
		string sScoreData = string.Empty;
		string sCoin = string.Empty;
		string sViewedSetIDdata = string.Empty;
		
		int iDataSavedFlag = PlayerPrefs.GetInt(KEY_DATA_SAVED, 0);
		if(iDataSavedFlag == 0)
		{
			Debug.Log("New Data");
			
			sUserID = string.Empty; 
			sUserPW = string.Empty; 			
			iSubscrAlert = 0; 	
			iSoundOff = 0; 	
			iPlayCount = 0; 
			// Empty score data makes SetScoreData build a ScoreManager from an empty string.
			sScoreData = string.Empty;
			iLatestIndexVersion = 1;
			iSortOrder = 0; //公開順 
			iFilterPlay = 0; //すべて
			iFilterComp = 0; //コンプリートも表示
			iLoginCounter = 0;
			iLastLoginYMD = 0;
			iBGNumber = 1;
			iInsteCounter = 0;
			iCloseMsgHide = 0;
			
			iCoin = INIT_NUM_COIN;
			
			// Saving here sets the flag, so this branch runs only once per install.
			SaveData();
			SaveCoinData();
		}
		else
		{
			sUserID = PlayerPrefs.GetString(KEY_USER_ID, string.Empty); 
			sUserPW = PlayerPrefs.GetString(KEY_USER_PW, string.Empty); 			
			iSubscrAlert = PlayerPrefs.GetInt(KEY_SUBSCR_ALERT, 0); 	 
			iSoundOff = PlayerPrefs.GetInt(KEY_SOUND_OFF, 0); 	
			iPlayCount = PlayerPrefs.GetInt(KEY_PLAY_COUNT, 0);
			iLatestIndexVersion =  PlayerPrefs.GetInt(KEY_LATEST_IDX_VER, 1);
			iSortOrder = PlayerPrefs.GetInt(KEY_SORT_ORDER, 0); 
			iFilterPlay = PlayerPrefs.GetInt(KEY_FILTER_PLAY, 0); 
			iFilterComp = PlayerPrefs.GetInt(KEY_FILTER_COMP, 0); 
			iLoginCounter = PlayerPrefs.GetInt(KEY_LOGIN_COUNT, 0); 
			iLastLoginYMD = PlayerPrefs.GetInt(KEY_LAST_LOGIN_YMD, 0); 
			
			sScoreData =  PlayerPrefs.GetString(KEY_SCOREDATA, string.Empty);
			isAdsFree = (PlayerPrefs.GetInt(KEY_ADSFREE, 0) == 1 ? true : false);
			sCoin = PlayerPrefs.GetString(KEY_COIN, string.Empty);
			sViewedSetIDdata = PlayerPrefs.GetString(KEY_VIEWED_SETIDS, string.Empty);
			iBGNumber =  PlayerPrefs.GetInt(KEY_BG_NUMBER, 1);
			
			iInsteCounter =  PlayerPrefs.GetInt(KEY_INSTE_COUNTER, 0);
			
			iCloseMsgHide =  PlayerPrefs.GetInt(KEY_CLOSE_MSG_HIDE, 0);
			// An empty stored coin string decodes to empty and yields a balance of 0.
			SetCoinData(sCoin);
			
			Debug.Log("Load sScoreData:" + sScoreData);
		}
		
		SetScoreData(sScoreData);
		
		SetViewedSetIDData(sViewedSetIDdata);
		
		//==============================
		// Check OS Language
		//==============================
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			isJP = true;
		}
		
		// Runs asynchronously: ad orders, gift settings and the index version keep their current
		// values until the download finishes.
		StartCoroutine (ConnectConfigFile());
	}
	
	/// <summary>
	/// Downloads the config again and, on success, overwrites every config-derived field.
	/// </summary>
	public void ReloadConfigFile(){
		StartCoroutine (ConnectConfigFile());
	}

	/// <summary>
	/// DecryptString of an empty string returns an empty string, because Base64 of nothing decodes
	/// to no bytes.
	/// </summary>
	private void SetScoreData(string sScoreData)
	{
		string sDecryptScoreData = DecryptString(sScoreData);
		scoreMng = new ScoreManager(sDecryptScoreData);
	}
	
    /// <summary>
    /// Converts the decoded text with int.Parse; an empty result yields 0 coins.
    /// </summary>
    private void SetCoinData(string sCoinData)
    {
		string sDecryptCoinData = DecryptString(sCoinData);
		if (sDecryptCoinData == string.Empty) {
			iCoin = 0;
		} else {
			iCoin = int.Parse (sDecryptCoinData);
		}
    }
	    
    /// <summary>
    /// Rebuilds the viewed-ID table from the comma-separated string; entries saved by
    /// StringViewedSetIDForSave are unique because AddViewedSetID checks before adding.
    /// </summary>
    private void SetViewedSetIDData(string sViewedSetIDData)
    {
		dicViewedSetIDs = new Dictionary<string, string>();
		
        Debug.Log("sViewedSetIDData:" + sViewedSetIDData);
        string[] sSetIDs = sViewedSetIDData.Split(',');
        for(int i = 0; i < sSetIDs.Length; i++)
        {
			dicViewedSetIDs.Add(sSetIDs[i], "1");
		}
	}	
	/// <summary>
	/// Joins the keys with commas and no trailing separator; keys 001 and 003 give 001,003.
	/// </summary>
	private string StringViewedSetIDForSave()
    {
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		
        foreach(KeyValuePair<string, string> kvp in dicViewedSetIDs)
        {
            if (sBuilder.Length != 0) {
                sBuilder.Append(",");
            }
            sBuilder.Append(kvp.Key);
        }
		
        return sBuilder.ToString();
    }
	
	/// <summary>
	/// Adds an ID only once and saves at once, so IsShowNewmark turns false for that set from then
	/// on.
	/// </summary>
	public void AddViewedSetID(string sSetID)
	{
		if(!(dicViewedSetIDs.ContainsKey(sSetID)))
		{
			dicViewedSetIDs.Add(sSetID, "1");
			SaveViewedIDData();
		}
	}
	
	/// <summary>
	/// True while the set ID has never been recorded as viewed.
	/// </summary>
	public bool IsShowNewmark(string sSetID)
	{
		bool ret = !(dicViewedSetIDs.ContainsKey(sSetID));
		return ret;
	}
	
	/// <summary>
	/// Loads bg1, bg2 and so on from Resources by iBGNumber; Resources.Load returns null when no
	/// sprite has that name.
	/// </summary>
	public Sprite GetBGSprite()
	{
        Sprite sp = Resources.Load<Sprite>("bg" + iBGNumber);
		return sp;
	}
	
	/// <summary>
	/// Sets the GUI scale to height over 320 and marks a large screen when the width in inches
	/// exceeds 5: 1536 pixels at 264 dpi is about 5.8 inches and counts, 750 pixels at 326 dpi is
	/// about 2.3 and does not.
	/// </summary>
	public void InitScreenScale()
	{
		isIPad = false;
		isScale2x = false;
		isScale3x = false;
		
        fScaleForGUI = ((float)Screen.height) / 320.0f;
               
        // When Screen.dpi reports 0 the float division gives infinity, and the large-screen branch
        // is taken.
        float finch = ((float)Screen.width) / Screen.dpi;
		Debug.Log("Screen.width:" + Screen.width.ToString() + " dpi:" + Screen.dpi.ToString() + " finch:" + finch.ToString());
		if (5 < finch) {
			//iPad
			isIPad = true;
		}
	}

	/// <summary>
	/// Downloads the JSON config and copies each value into its field, choosing the JP or EN key by
	/// isJP. Fields change only on success; after a network error they keep their previous values
	/// and isConfigLoaded stays as it was.
	/// </summary>
	IEnumerator ConnectConfigFile()
	{
		string downloadURL;
		if(isTestMode)
		{
			downloadURL = configURLTest;
		}
		else
		{
			downloadURL = configURL;
		}
			
		// yield return on a WWW resumes the coroutine once the request has completed or failed.
		WWW www = new WWW(downloadURL);
		yield return www;
		
		if( www.error != null )
		{
			Debug.Log("ConnectConfigFile Error:" + www.error);
		}
		else
		{
			Debug.Log("ConnectConfigFile");
			JSONObject json = JSONObject.Parse(www.text);
			
			if (isJP)
			{
				sShareFormat = json.GetString("SHARE FORMAT JP");
			}
			else
			{
				sShareFormat = json.GetString("SHARE FORMAT EN");
			}
			Debug.Log("sShareFormat:" + sShareFormat);
			if (isJP)
			{
				sShareURL = json.GetString("SHARE URL JP");
			}
			else
			{
				sShareURL = json.GetString("SHARE URL EN");
			}
			Debug.Log("sShareURL:" + sShareURL);
			// Overrides the saved index version; ConnectIndexFile uses it for both the cache file
			// name and the URL, so a higher number forces a fresh download.
			iLatestIndexVersion = (int)(json.GetNumber("INDEX FILE VERSION"));
			Debug.Log("iLatestIndexVersion:" + iLatestIndexVersion.ToString());
			if (isJP)
			{
				sAdOrderTitle = json.GetString("AD ORDER JP TITLE FOOTER");
			}
			else
			{
				sAdOrderTitle = json.GetString("AD ORDER EN TITLE FOOTER");
			}
			Debug.Log("sAdOrderTitle:" + sAdOrderTitle.ToString());
			// Splits a string such as 2,6,9 into three codes; ShowAdsTitle then picks one by
			// iPlayCount modulo the count.
			adOrderTitle = sAdOrderTitle.Split(',');
			
			if (isJP)
			{
				sAdOrderSelect = json.GetString("AD ORDER JP SELECT FOOTER");
			}
			else
			{
				sAdOrderSelect = json.GetString("AD ORDER EN SELECT FOOTER");
			}

			Debug.Log("sAdOrderSelect:" + sAdOrderSelect.ToString());
			adOrderSelect = sAdOrderSelect.Split(',');

			if (isJP)
			{
				sAdOrderGame = json.GetString("AD ORDER JP GAME");
			}
			else
			{
				sAdOrderGame = json.GetString("AD ORDER EN GAME");
			}	
			Debug.Log("sAdOrderGame:" + sAdOrderGame.ToString());
			// The game list feeds both the header, at index iPlayCount, and the footer, at index
			// iPlayCount+1, in ShowAdsGame.
			adOrderGame = sAdOrderGame.Split(',');

			
			if (isJP)
			{
				sAdOrderPause = json.GetString("AD ORDER JP PAUSE");
			}
			else
			{
				sAdOrderPause = json.GetString("AD ORDER EN PAUSE");
			}

			Debug.Log("sAdOrderPause:" + sAdOrderPause.ToString());
			adOrderPause = sAdOrderPause.Split(',');

			if (isJP)
			{
				sAdOrderEnd = json.GetString("AD ORDER JP END");
			}
			else
			{
				sAdOrderEnd = json.GetString("AD ORDER EN END");
			}

			Debug.Log("sAdOrderEnd:" + sAdOrderEnd.ToString());
			adOrderEnd = sAdOrderEnd.Split(',');
			
			if (isJP)
			{
				sAdOrderInste = json.GetString("AD ORDER JP INSTE");
			}
			else
			{
				sAdOrderInste = json.GetString("AD ORDER EN INSTE");
			}
			Debug.Log("sAdOrderInste:" + sAdOrderInste);
			// Interstitial order, rotated by iInsteCounter rather than by iPlayCount.
			adOrderInste = sAdOrderInste.Split(',');
			
			
			if (isJP)
			{
				// JSON numbers are read as doubles; the cast to int drops any fraction.
				iAdLaunchPopUpRate = (int)(json.GetNumber("AD LAUNCH POPUP RATE JP"));
			}
			else
			{
				iAdLaunchPopUpRate = (int)(json.GetNumber("AD LAUNCH POPUP RATE EN"));
			}
			Debug.Log ("iAdLaunchPopUpRate:" + iAdLaunchPopUpRate.ToString());
			
			if (isJP)
			{
				iRateInsteGameEnd = (int)(json.GetNumber("INSTE RATE JP GAMEEND"));
			}
			else
			{
				iRateInsteGameEnd = (int)(json.GetNumber("INSTE RATE EN GAMEEND"));
			}
			Debug.Log ("iRateInsteGameEnd:" + iRateInsteGameEnd.ToString());
	
			//ギフトの報酬
			if (isJP)
			{
				iRewardRatio = (int)(json.GetNumber("REWARD RATIO JP"));
			}
			else
			{
				iRewardRatio = (int)(json.GetNumber("REWARD RATIO EN"));
			}
			Debug.Log ("iRewardRatio:" + iRewardRatio.ToString());

			if (isJP)
			{
				iRewardInterval = (int)(json.GetNumber("REWARD INTERVAL JP"));
			}
			else
			{
				iRewardInterval = (int)(json.GetNumber("REWARD INTERVAL EN"));
			}
			Debug.Log ("iRewardInterval:" + iRewardInterval.ToString());
			
			
			if (isJP)
			{
				sRewardCoin = json.GetString("REWARD COIN JP");
			}
			else
			{
				sRewardCoin = json.GetString("REWARD COIN EN");
			}
			Debug.Log("sRewardCoin:" + sRewardCoin);
			// Expected as min,max; numOfGiftRewardCoins ignores it unless it splits into exactly
			// two parts.
			rewardCoinsMinMax = sRewardCoin.Split(',');
			
			sSubmitVersion = json.GetString("SUBMIT VERSION");
			Debug.Log ("sSubmitVersion:" + sSubmitVersion.ToString());
			
			// Set only here, after every field above has been read.
			isConfigLoaded = true;
		}
	}
	
	/// <summary>
	/// Removes the whole picpuz cache folder, the folder itself included, and empties the in-memory
	/// puzzle list; the puzzle set list is kept.
	/// </summary>
	public void DeleteAllCacheFiles()
	{
		string sLocalCachePath = Application.temporaryCachePath + "/picpuz/";
		Debug.Log("DeleteAllCacheFiles : IndexFile sLocalCachePath:" + sLocalCachePath);
		Delete (sLocalCachePath);
		
		// RemoveRange over the full count empties the list.
		listPuzzleInfo.RemoveRange (0, listPuzzleInfo.Count);
	}
    
	/// <summary>
	/// Deletes files first and then recurses into subfolders, so the final non-recursive
	/// Directory.Delete finds the folder empty; attributes are reset to Normal so read-only files
	/// can be removed, and a missing path is ignored.
	/// </summary>
	public void Delete (string targetDirectoryPath)
	{
		if (!Directory.Exists(targetDirectoryPath)) {
			return;
		}
		
		string[] filePaths = Directory.GetFiles(targetDirectoryPath);
		foreach (string filePath in filePaths) {
			File.SetAttributes(filePath, FileAttributes.Normal);
			File.Delete(filePath);
		}
		
		string[] directoryPaths = Directory.GetDirectories(targetDirectoryPath);
		foreach (string directoryPath in directoryPaths) {
			Delete (directoryPath);
		}
		
		Directory.Delete(targetDirectoryPath, false);
	}
    
	/// <summary>
	/// Loads the index only while the set list is empty; after a failed download the list stays
	/// empty, so the next call tries again.
	/// </summary>
	public void CallConnectIndexFile()
	{
		if (0 < listPuzzleSetInfo.Count) {
			return;
		}
		
		StartCoroutine(ConnectIndexFile());
	}
	
	/// <summary>
	/// Reads the versioned index from the cache or downloads it, writes the text back to the cache
	/// and appends one PuzzleSetInfo per line that has exactly five comma fields; other lines, such
	/// as an empty last line, are skipped.
	/// </summary>
	IEnumerator ConnectIndexFile()
	{
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        sBuilder.Append(Application.temporaryCachePath);
        sBuilder.Append("/picpuz/");
        sBuilder.Append(FILE_INDEX);
        sBuilder.Append(iLatestIndexVersion.ToString());
        sBuilder.Append(".txt");
		string sLocalCachePath = sBuilder.ToString();
		Debug.Log("IndexFile sLocalCachePath:" + sLocalCachePath);
		string sTextAll = string.Empty;
        // A cached copy is used whenever present, so a given version is downloaded once; a new
        // version number changes the file name.
        if (File.Exists(sLocalCachePath))
        {
            sTextAll = File.ReadAllText(sLocalCachePath);
        }
        else
        {
			string sURL = URL_BASE + FILE_INDEX + iLatestIndexVersion.ToString() + ".txt";
			WWW www = new WWW(sURL);
			yield return www;
			if( www.error != null ){
				Debug.Log("ConnectIndexFile Error:" + www.error);
			}else{
				sTextAll = www.text;
			}
        }

		// Empty text, from an error or an empty file, leaves the list unchanged.
		if (sTextAll != string.Empty) {
			File.WriteAllText(sLocalCachePath, sTextAll);
			
			string[] sLineData = sTextAll.Split ('\n');
			for (int i = 0; i < sLineData.Length; i++) {
				Debug.Log("sLineData[" + i.ToString() + "]:" + sLineData[i]);
				string[] sItems = sLineData[i].Split (',');
				if (sItems.Length == 5) {
					// Field 0 is the set ID, field 1 or 2 the name by language, and fields 3 and 4
					// are parsed as integers: for 001,NameEN,NameJP,1,20 an English device gets
					// NameEN. A non-numeric field makes int.Parse throw and ends the coroutine.
					PuzzleSetInfo objSetInfo = new PuzzleSetInfo(sItems[0] , isJP ? sItems[2] : sItems[1], int.Parse(sItems[3]), int.Parse(sItems[4]));
					listPuzzleSetInfo.Add(objSetInfo);
				}
			}
		}
	}
	
	public int NumOfPuzzleSet()
	{
		return listPuzzleSetInfo.Count;
	}
	
	/// <summary>
	/// Returns null for an index at or past the end; a negative index reaches the list indexer,
	/// which throws.
	/// </summary>
	public PuzzleSetInfo GetPuzzleSetInfo(int index)
	{
		if (listPuzzleSetInfo.Count <= index) {
			return null;
		}
		return listPuzzleSetInfo[index];
	}
	
	/// <summary>
	/// This and the following score methods pass straight through to scoreMng, so they need
	/// LoadData to have run.
	/// </summary>
	public int TotalScore()
	{
		return scoreMng.TotalScore();
	}

    public int NumOfClear(string sSetID)
    {
        return(scoreMng.NumOfPuzzleCleared(sSetID));
    }
	
	public int NumOfStarsInPuzzle(string sSetID, string sPuzzleID)
	{
		return scoreMng.NumOfStarsInPuzzle(sSetID, sPuzzleID);
	}
	
	public int ScoreInPuzzle(string sSetID, string sPuzzleID)
	{
		return scoreMng.ScoreInPuzzle(sSetID, sPuzzleID);
	}
	
	public int GetScoreInPuzzleAndCol(string sSetID, string sPuzzleID, int iCol)
	{
		return scoreMng.GetScore(sSetID, sPuzzleID, iCol);
	}
	
	public int[] GetScores(string sSetID, string sPuzzleID)
	{
		return scoreMng.GetScores(sSetID, sPuzzleID);
	}
	
	public bool IsOpenInPuzzle(string sSetID, string sPuzzleID)
	{
		return scoreMng.IsOpenInPuzzle(sSetID, sPuzzleID);
	}
	
    /// <summary>
    /// Nothing here saves after the update; within this class scores reach PlayerPrefs only through
    /// SaveScoreData.
    /// </summary>
    public void SetScore(string sSetID, string sPuzzleID, int iCol, int iScore)
    {
        scoreMng.SetScore(sSetID, sPuzzleID, iCol, iScore);
    }
	
	/// <summary>
	/// Marks the puzzle open in scoreMng; as with SetScore, this class stores it only when
	/// SaveScoreData runs.
	/// </summary>
	public void UnlockPuzzle(string sSetID, string sPuzzleID)
	{
		scoreMng.SetOpen(sSetID, sPuzzleID);
	}
	
	/// <summary>
	/// Looks up the row for the column count, 3 mapping to index 0 and 6 to index 3, and lets it
	/// turn seconds into a score; an iCol outside 3 to 6 falls outside the array and throws.
	/// </summary>
	public int CalcScore(int iCol, int iSec, out bool isMaxScore)
	{
		int index = iCol-3;
		int score = scoreTable[index].Score(iSec, out isMaxScore);
		return score;
	}
	
	/// <summary>
	/// Same iCol-3 mapping as CalcScore; returns the coin reward held by that row.
	/// </summary>
	public int NumOfRewardCoins(int iCol)
	{
		int index = iCol-3;
		int rewardCoins = scoreTable[index].RewardCoin();
		return rewardCoins;
	}
	
	/// <summary>
	/// Formats with group separators, so 12345 becomes 12,345 under a culture that uses commas.
	/// </summary>
	public string NumOfCoinsForLabel()
	{
		return iCoin.ToString("#,0");
	}
	
	/// <summary>
	/// Each change is written through SaveCoinData at once; no bound is applied, so callers check
	/// IsEnoughCoin before DecreaseCoin to keep the balance from going negative.
	/// </summary>
	public void IncreaseCoin(int iIncrCoin)
	{
		iCoin += iIncrCoin;
		SaveCoinData();
	}
	
	public void DecreaseCoin(int iDecrCoin)
	{
		iCoin -= iDecrCoin;
		SaveCoinData();
	}
	
	/// <summary>
	/// Preview of the balance after spending, formatted like NumOfCoinsForLabel, without changing
	/// it.
	/// </summary>
	public string NumOfDecreasedCoinForLabel(int iDecrCoin)
	{
		return(iCoin - iDecrCoin).ToString("#,0");
	}
	
	/// <summary>
	/// True when spending would leave zero or more: with 5 coins a cost of 5 passes and 6 fails.
	/// </summary>
	public bool IsEnoughCoin(int iDecrCoin)
	{
		return (0 <= (iCoin - iDecrCoin));
	}
	
	/// <summary>
	/// Empties the previous set's puzzles first so entries from two sets never mix, then loads the
	/// set named by sSetID.
	/// </summary>
	public void CallConnectPuzzleInfoFile(Action callback, Action callback2)
	{
		if (0 < listPuzzleInfo.Count) {
			listPuzzleInfo.RemoveRange(0, listPuzzleInfo.Count);
		}
		StartCoroutine(ConnectPuzzleInfoFile(callback, callback2));
	}
	
	/// <summary>
	/// Reads or downloads the current set's puzzle list, caches it, parses lines with four comma
	/// fields into PuzzleInfo, and invokes both callbacks at the end even when nothing was loaded.
	/// </summary>
	IEnumerator ConnectPuzzleInfoFile(Action callback, Action callback2)
	{
		// Version 1 or less gives _.txt and version 3 gives _3.txt, so with sSetID 001 the
		// relative path is 001/_3.txt.
		string sFileName = "_" + ((1 < iPuzzleFileVersion) ? iPuzzleFileVersion.ToString() : string.Empty) + ".txt";
		string sSetDirAndFileName = sSetID + "/" + sFileName;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        	// Also creates the set's cache folder when it is missing.
        	sBuilder.Append(PuzzleInfoFileDataPathLocal(sSetDirAndFileName));
        	string sLocalCachePath = sBuilder.ToString();

		Debug.Log("PuzzleInfoFile sLocalCachePath:" + sLocalCachePath);
		string sTextAll = string.Empty;
        	if (File.Exists(sLocalCachePath)) {
			sTextAll = File.ReadAllText(sLocalCachePath);
        	}else{
			string sURL = URL_BASE + sSetDirAndFileName;
			Debug.Log ("ConnectPuzzleInfoFile:" + sURL);
			WWW www = new WWW(sURL);
			
			yield return www;
			
			if( www.error != null ){
				Debug.Log("ConnectPuzzleInfoFile Error:" + www.error);
			}else{
				sTextAll = www.text;
			}
		}
		if (sTextAll != string.Empty) {
			File.WriteAllText(sLocalCachePath, sTextAll);
			
			string[] sLineData = sTextAll.Split ('\n');
			for (int i = 0; i < sLineData.Length; i++) {
				Debug.Log("sLineData[" + i.ToString() + "]:" + sLineData[i]);
				string[] sItems = sLineData[i].Split (',');
				if (sItems.Length == 4) {
					// Field 0 is the puzzle ID, fields 1 and 2 are parsed as integers and field 3
					// is passed on as text.
					PuzzleInfo objInfo = new PuzzleInfo(sSetID , sItems[0], int.Parse(sItems[1]), int.Parse(sItems[2]), sItems[3]);
					listPuzzleInfo.Add(objInfo);
				}
			}
		}
		
		// Callers learn that the load ended either way and read NumOfPuzzleInfo to see whether
		// anything arrived.
		callback.Invoke();
		callback2.Invoke();
	}
	
	public int NumOfPuzzleInfo()
	{
		return listPuzzleInfo.Count;
	}
	
	/// <summary>
	/// Returns null at or past the end, like GetPuzzleSetInfo.
	/// </summary>
	public PuzzleInfo GetPuzzleInfo(int index)
	{
		if (listPuzzleInfo.Count <= index) {
			return null;
		}
		return listPuzzleInfo[index];
	}
	
	/// <summary>
	/// Picks the part for one column count out of a |-separated list: for 1,2|5|8 and iCol 4, index
	/// 1 gives 5. Column counts outside 3 to 6, or a list too short for the index, give an empty
	/// string.
	/// </summary>
	public string LockPieceNumbers(string sLockPieceNumbers, int iCol)
	{
		if (iCol < 3 || 6 < iCol){
			return string.Empty;
		}
		
		int index = iCol - 3;
		string[] sLockPieceNumbersArray = sLockPieceNumbers.Split('|');
		if (index < sLockPieceNumbersArray.Length){
			Debug.Log ("sLockPieceNumbersArray[" + index.ToString() + "]=" + sLockPieceNumbersArray[index]);
			return sLockPieceNumbersArray[index];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Compares today's yyyyMMdd number with the last login; as the format has fixed width, a later
	/// day is always a larger number. The very first call records a login through GotLoginBonus and
	/// returns false, so no bonus is offered on the first day.
	/// </summary>
	public bool IsDayOfLoginBonus()
	{
		string sNowYMD = DateTime.Now.ToString("yyyyMMdd");
		int iNowYMD = int.Parse(sNowYMD);
		
		if(iLoginCounter == 0){
			GotLoginBonus();
			return false;
		}
		
		return (iLastLoginYMD < iNowYMD);
	}
	
	/// <summary>
	/// Counts one more login and stores today's date, saving at once so IsDayOfLoginBonus returns
	/// false for the rest of the day.
	/// </summary>
	public void GotLoginBonus()
	{
		string sNowYMD = DateTime.Now.ToString("yyyyMMdd");
		int iNowYMD = int.Parse(sNowYMD);
		
		iLoginCounter++;
		iLastLoginYMD = iNowYMD;
		
		SaveData();
	}
	
	/// <summary>
	/// Bonus for the login count plus iPlusCount, testing the largest milestone first: 100 gives
	/// 50, 150 gives 20 as a multiple of 50 but not of 100, 30 gives 10, 15 gives 5, a count of 2
	/// gives 5, 7 gives 1 and 0 gives none.
	/// </summary>
	public int NumOfBonusCoin(int iPlusCount)
	{
		int iBonusCoin = 0;
		
		int count = iLoginCounter + iPlusCount;
		
		if (count == 0) {
			iBonusCoin = 0;
		} else if (count % 100 == 0) {
			iBonusCoin = 50;
		} else if (count % 50 == 0) {
			iBonusCoin = 20;
		} else if (count % 10 == 0) {
			iBonusCoin = 10;
		} else if (count % 5 == 0) {
			iBonusCoin = 5;
		} else if (count == 2) {
			iBonusCoin = 5;
		} else {
			iBonusCoin = 1;
		}
		return(iBonusCoin);
	}
	
	/// <summary>
	/// Returns false in every case; the SUBMIT VERSION value from config is not consulted.
	/// </summary>
	public bool IsAppSubmitVersion()
	{
		return false;
	}
	
	/// <summary>
	/// Sends the combined score of all puzzles to leaderboardID only after social sign-in has
	/// succeeded; the result is only logged.
	/// </summary>
	public void ReportScore()
	{
		if (isSocialSuccess == true) {
            int iTotalScore = TotalScore();
            Social.ReportScore(iTotalScore, leaderboardID, (bool success) => {
                Debug.Log("ReportScore:" + success);
            });
		}
	}
	
	
	/// <summary>
	/// Creates the cache root when absent; ConnectIndexFile writes straight into it.
	/// </summary>
	void CreateDirectoryForCacheRoot()
	{
		string sRootPath = Application.temporaryCachePath;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(sRootPath);
		sBuilder.Append("/picpuz");
		if (!Directory.Exists(sBuilder.ToString()))
		{
			Directory.CreateDirectory(sBuilder.ToString());
		}
	}
	
	/// <summary>
	/// Builds temporaryCachePath/picpuz/ plus the relative path and creates its parent folder, so
	/// the caller can write the file right away.
	/// </summary>
	private string PuzzleInfoFileDataPathLocal(string sSetDirAndFileName)
	{
		string sRootPath = Application.temporaryCachePath;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(sRootPath);
		sBuilder.Append("/picpuz/" + sSetDirAndFileName);
		string sPath = sBuilder.ToString();
		string sDirPath = Path.GetDirectoryName(sPath);
		if (!Directory.Exists(sDirPath)) {
			Directory.CreateDirectory(sDirPath);
		}
		
		return sPath;
	}
	/// <summary>
	/// Cache path for a set's main image, creating the set folder when it is missing.
	/// </summary>
	private string MainThumbDataPathLocal(string sPuzzleSet, string sMainImageFileName)
	{
		string sRootPath = Application.temporaryCachePath;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(sRootPath);
		sBuilder.Append("/picpuz/" + sPuzzleSet + "/" + sMainImageFileName);
		string sPath = sBuilder.ToString();
		string sDirPath = Path.GetDirectoryName(sPath);
		if (!Directory.Exists(sDirPath)) {
			Directory.CreateDirectory(sDirPath);
		}
		return sPath;
	}
	
	/// <summary>
	/// Download URL for a set's main image: URL_BASE, then the set and the file name.
	/// </summary>
	private string MainThumbDataPathWWW(string sPuzzleSet, string sMainImageFileName)
	{
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(URL_BASE);
		sBuilder.Append("/" + sPuzzleSet + "/" + sMainImageFileName);
		
		return sBuilder.ToString();
	}
	
    /// <summary>
    /// Loads the image from the cache when present, otherwise downloads it, stores the raw bytes in
    /// the cache and decodes them; the callback gets the texture on success and is not called at
    /// all when the download fails.
    /// </summary>
    public IEnumerator LoadMainThumbImage(string sPuzzleSet, string sMainImageFileName, Action<Texture2D> callback)
    {
        string sFilePath = MainThumbDataPathLocal(sPuzzleSet, sMainImageFileName);
       	// The 0 by 0 texture only holds the result; LoadImage resizes it to the decoded image.
       	Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);		
		Debug.Log("Texture Type:" + tx.GetType().ToString());
		Debug.Log("sFilePath:" + sFilePath);
		
        if (File.Exists(sFilePath)) {
			tx.LoadImage(File.ReadAllBytes(sFilePath));
			callback(tx);
        } else {
			string sURL = MainThumbDataPathWWW(sPuzzleSet, sMainImageFileName);
			Debug.Log ("URL:" + sURL);
			WWW www = new WWW(sURL);
			yield return www;
			if( www.error == null ){
				byte[] byteImg = www.bytes;
				File.WriteAllBytes(sFilePath, byteImg);
				tx.LoadImage(byteImg);
				callback(tx);
			}else{
				Debug.Log(www.error);
			}
        }
    }
	
    /// <summary>
    /// Thumbnail cache path with a version suffix only above 1: set 001, puzzle 07, version 2 gives
    /// picpuz/001/th/07_2.jpg, while version 1 gives 07.jpg. Also creates the th folder.
    /// </summary>
    public string PuzzleThumbDataPathLocal(string sPuzzleSet, string sPuzzleID, int iFileVersion)
    {
		string sRootPath = Application.temporaryCachePath;
		string sFileVersion = (1 < iFileVersion) ? "_" + iFileVersion.ToString() : string.Empty;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(sRootPath);
		sBuilder.Append("/picpuz/" + sPuzzleSet + "/th/" + sPuzzleID + sFileVersion + ".jpg");
		string sPath = sBuilder.ToString();
		string sDirPath = Path.GetDirectoryName(sPath);
		if (!Directory.Exists(sDirPath))
		{
			Directory.CreateDirectory(sDirPath);
		}
		return sPath;
    }
	/// <summary>
	/// Download URL using the same naming as PuzzleThumbDataPathLocal.
	/// </summary>
	public string PuzzleThumbDataPathWWW(string sPuzzleSet, string sPuzzleID, int iFileVersion)
	{
		string sFileVersion = (1 < iFileVersion) ? "_" + iFileVersion.ToString() : string.Empty;
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        sBuilder.Append(URL_BASE);
        sBuilder.Append("/" + sPuzzleSet + "/th/" + sPuzzleID + sFileVersion +".jpg");
		
        return sBuilder.ToString();
	}
	
    /// <summary>
    /// Full-size image cache path, built like the thumbnail path but without the th folder.
    /// </summary>
    private string DataPathLocal(string sPuzzleSet, string sPuzzleID, int iFileVersion)
    {
		string sFileVersion = (1 < iFileVersion) ? "_" + iFileVersion.ToString() : string.Empty;
		string sRootPath = Application.temporaryCachePath;
		System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
		sBuilder.Append(sRootPath);
		sBuilder.Append("/picpuz/" + sPuzzleSet + "/" + sPuzzleID + sFileVersion + ".jpg");
		string sPath = sBuilder.ToString();
		string sDirPath = Path.GetDirectoryName(sPath);
		if (!Directory.Exists(sDirPath))
		{
			Directory.CreateDirectory(sDirPath);
		}
		return sPath;
    }

    private string DataPathWWW(string sPuzzleSet, string sPuzzleID, int iFileVersion)
    {
		string sFileVersion = (1 < iFileVersion) ? "_" + iFileVersion.ToString() : string.Empty;
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        sBuilder.Append(URL_BASE);
        sBuilder.Append("/" + sPuzzleSet + "/" + sPuzzleID + sFileVersion + ".jpg");
		
        return sBuilder.ToString();
    }
    
    /// <summary>
    /// Same cache-or-download flow as LoadMainThumbImage, except that a failed download calls back
    /// with null so the caller can react.
    /// </summary>
    public IEnumerator LoadPuzzleImage(string sPuzzleSet, string sPuzzleNumber, int iFileVersion, Action<Texture2D> callback)
    {
        string sFilePath = DataPathLocal(sPuzzleSet, sPuzzleNumber, iFileVersion);
       	Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);		
		Debug.Log("Texture Type:" + tx.GetType().ToString());
		Debug.Log("sFilePath:" + sFilePath);
        if (File.Exists(sFilePath)) {
			tx.LoadImage(File.ReadAllBytes(sFilePath));
			callback(tx);
        } else {
			string sURL = DataPathWWW(sPuzzleSet, sPuzzleNumber, iFileVersion);
			Debug.Log("URL:" + sURL);
			WWW www = new WWW(sURL);
			yield return www;
			if( www.error == null ){
				byte[] byteImg = www.bytes;
				File.WriteAllBytes(sFilePath, byteImg);
				tx.LoadImage(byteImg);
				callback(tx);
			}else{
				Debug.Log(www.error);
				callback(null);
			}
        }
    }
	
	/// <summary>
	/// Shuffles in place with Fisher-Yates: walking n down from the end, each slot swaps with a
	/// random slot at or below it. For length 3, n=2 swaps with 0 to 2 and n=1 with 0 to 1, giving
	/// each of the six orders the same chance; arrays of length 0 or 1 stay unchanged.
	/// </summary>
	public void ShuffleArray(int[] iTarget)
	{
		System.Random r = new System.Random();
		int n = iTarget.Length;
		while (n > 1) {
			n--;
			int k = r.Next(n + 1);
			int temp = iTarget[k];
			iTarget[k] = iTarget[n];
			iTarget[n] = temp;
		}
	}
	
	/// <summary>
	/// Fills both tables with the same keys; Hashtable.Add throws on a repeated key, so this must
	/// run only once, which Awake does.
	/// </summary>
	private void AddDicJapanese()
	{
		if(dicJapanese == null) dicJapanese = new System.Collections.Hashtable();
		if(dicEnglish == null) dicEnglish = new System.Collections.Hashtable();
		
		dicJapanese.Add("CLOSE", "閉じる");
		dicJapanese.Add("ELAPSED TIME", "経過時間");
		dicJapanese.Add("SCORE", "スコア");
		dicJapanese.Add("REWARD", "ご褒美");
		dicJapanese.Add("SHARE", "シェア");
		dicJapanese.Add("TAP TO START", "タップでスタート!!");
		dicJapanese.Add("NETWORK ERROR", "通信に失敗しました。電波状況をご確認の上、再度お試しください。\n（改善されない場合は、少し時間をおいてお試しください）");
		dicJapanese.Add("HINT1", "ミニ\n表示");
		dicJapanese.Add("HINT2", "数字\n表示");
		dicJapanese.Add("ORDER OLD", "公開順");
		dicJapanese.Add("ORDER NEW", "新着順");
		dicJapanese.Add("FILTER ALL", "全て");
		dicJapanese.Add("FILTER PLAY", "プレイ中のみ");
		dicJapanese.Add("FILTER NOPLAY", "未プレイのみ");
		dicJapanese.Add("FILTER SHOW COMP", "コンプリート\nも表示");
		dicJapanese.Add("FILTER HIDE COMP", "コンプリート\nは非表示");
		dicJapanese.Add("ADS FREE", "& 広告非表示");
		dicJapanese.Add("RESTORE", "復元");
		
		dicJapanese.Add("GIFT_MESSAGE", "ギフトを獲得→");
		dicJapanese.Add("SEE COMP PUZZLE", "完成したパズルを\n見る →");
		
		dicEnglish.Add("CLOSE", "Close");
		dicEnglish.Add("ELAPSED TIME", "Elapsed Time");
		dicEnglish.Add("SCORE", "Score");
		dicEnglish.Add("REWARD", "Reward");
		dicEnglish.Add("SHARE", "Share");
		dicEnglish.Add("TAP TO START", "Tap to Start!!");
		dicEnglish.Add("NETWORK ERROR", "Network Error. Please confirm your network connection and try again later.");
		dicEnglish.Add("HINT1", "Show\nMini");
		dicEnglish.Add("HINT2", "Show\nNo.");
		dicEnglish.Add("ORDER OLD", "earliest");
		dicEnglish.Add("ORDER NEW", "latest");
		dicEnglish.Add("FILTER ALL", "all");
		dicEnglish.Add("FILTER PLAY", "already played");
		dicEnglish.Add("FILTER NOPLAY", "not yet played");
		dicEnglish.Add("FILTER SHOW COMP", "hide completed sets");
		dicEnglish.Add("FILTER HIDE COMP", "show completed sets");
		dicEnglish.Add("ADS FREE", "& Ads Free");
		dicEnglish.Add("RESTORE", "Restore");
		
		dicEnglish.Add("GIFT_MESSAGE", "Earn Gift →");
		dicEnglish.Add("SEE COMP PUZZLE", "See the completed\n puzzle →");
	}
	
	/// <summary>
	/// Looks the key up in the table for the current language; an unknown key returns an empty
	/// string rather than null.
	/// </summary>
	public string LocalStr(string key)
	{
		System.Collections.Hashtable tbl = dicEnglish;
		if(isJP == true) tbl = dicJapanese;
		
		string sStr = (string)(tbl[key]);
		if(sStr == null) sStr = string.Empty;
		
		return sStr;
	}
	
	/// <summary>
	/// Returns the share format from config unchanged, or an empty string before the config has
	/// loaded.
	/// </summary>
	public string StringForShare()
	{
		string message = string.Empty;
		if( sShareFormat == string.Empty){
			return message;
		}
		
		message = sShareFormat;
		
		return(message);
	}
	
	/// <summary>
	/// persistentDataPath joined with CAPTURE_FILENAME.
	/// </summary>
	public string PathForSCapture()
	{
		string path = string.Format("{0}/{1}", Application.persistentDataPath, CAPTURE_FILENAME);
		
		return path;
	}
	
	/// <summary>
	/// Removes any earlier capture at that path, then asks Unity to save a new screenshot under the
	/// same file name.
	/// </summary>
	public void TakeScreenCapture()
	{
		string path = PathForSCapture();
		if(File.Exists(path) == true) {
			File.Delete(path);
		}
		Application.CaptureScreenshot(CAPTURE_FILENAME);
	}
	
	/// <summary>
	/// XORs each ASCII byte with the key byte at the same position modulo the key length, then
	/// Base64-encodes. keyIndex runs 1, 2 and so on up to the key length and wraps to 1, and
	/// key[keyIndex-1] is used, so with a 3-byte key the bytes use key positions 0, 1, 2, 0, 1.
	/// ASCII encoding turns any non-ASCII character into a question mark.
	/// </summary>
	public string CryptString(string sTarget)
	{
		byte[] bef = System.Text.Encoding.ASCII.GetBytes (sTarget);
		byte[] key = System.Text.Encoding.ASCII.GetBytes (CRYPT_KEY);
		
		int keyIndex = 0;
		string retCrypt = string.Empty;
		
		for (int i = 0; i < bef.Length; i++) {
			if (keyIndex < key.Length) {
				keyIndex++;
			} else {
				keyIndex=1;
			}
			bef [i] = (byte)(bef [i] ^ key [keyIndex - 1]);
		}
		retCrypt = Convert.ToBase64String (bef);
		
		return retCrypt;
	}
	
	/// <summary>
	/// Reverses CryptString: Base64-decodes, then applies the same position-wise XOR, which undoes
	/// itself. Text that is not valid Base64 makes FromBase64String throw.
	/// </summary>
	public string DecryptString(string sCryptStr)
	{
		byte[] key = System.Text.Encoding.ASCII.GetBytes (CRYPT_KEY);
		byte[] bef = Convert.FromBase64String (sCryptStr);
		
		int keyIndex = 0;
		string retDecrypt;
		
		for (int i = 0; i < bef.Length; i++) {
			if (keyIndex < key.Length) {
				keyIndex++;
			} else {
				keyIndex=1;
			}
			
			bef [i] = (byte)(bef [i] ^ key [keyIndex - 1]);
		}
		
		retDecrypt = System.Text.Encoding.ASCII.GetString (bef);
		
		return retDecrypt;
	}
	
	/// <summary>
	/// Starts every ad SDK once and is skipped entirely for ads-free users. A width-to-height ratio
	/// above 0.58 sets isNoHeaderAd: 768x1024 gives 0.75 and sets it, 640x1136 gives about 0.56 and
	/// clears it. isInitAd is set last, so the ShowAds* methods stay inert until every SDK has been
	/// started.
	/// </summary>
	public void InitAd()
	{
		if (isAdsFree) {
			return;
		}
		
		if (isInitAd) {
			return;
		}
		Debug.Log("InitAd()");
		
		float cRatio = (float)Screen.width / (float)Screen.height;
		
		if (0.58f < cRatio) {
			isNoHeaderAd = true;
		} else {
			isNoHeaderAd = false;
		}
		
		InitNendAds();
		InitAppBankAds();
		
		InitAdfurikunCustomSize();
		
		InitAdMobAds();
		
		InitImobaileADs();
		
		InitZucksADs();
		
		//UnityAds
		InitializeUnityAd();
		
		isInitAd = true;
	}
	
	/// <summary>
	/// Initializes the Advertisement API with precaching on and test mode off, only on supported
	/// platforms.
	/// </summary>
	private void InitializeUnityAd() {
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize (UNITY_AD_GAME_ID, false);
		} else {
			Debug.Log("Platform not supported");
		}
	}
	
	public bool IsReadyUnityAdRewarded()
	{
		return Advertisement.isReady(UNITY_AD_ZONE_REWARDED);
	}
	
	/// <summary>
	/// Decides whether to offer a gift: each call bumps the counter, calls up to iRewardInterval
	/// are refused, a rewarded video must be ready, and then a roll of 0 to 99 below iRewardRatio
	/// wins. With interval 3 and ratio 30, calls 1 to 3 return false and later ones win about 30%
	/// of the time; the counter is not reset here.
	/// </summary>
	public bool IsHitGiftReward() {
		if (isAdsFree) {
			return false;
		}
		
		Debug.Log("IsHitGiftReward()");
		iRewardIntervalCounter++;
		if (iRewardIntervalCounter <= iRewardInterval) {
			return false;
		}
		if (!IsReadyUnityAdRewarded()) {
			return false;
		}
		
		int decideReward = UnityEngine.Random.Range(0, 100);
		if (decideReward < iRewardRatio) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Random coin count between the configured min and max, both inclusive because the int
	/// Random.Range excludes its upper bound: 10,30 gives 10 to 30. Returns 0 when the config is
	/// missing or not two parts.
	/// </summary>
	public int numOfGiftRewardCoins () {
		int numRewardCoins = 0;
		
		if (rewardCoinsMinMax != null && rewardCoinsMinMax.Length == 2) {
			int rewardMin = int.Parse (rewardCoinsMinMax [0]);
			int rewardMax = int.Parse (rewardCoinsMinMax [1]);
			
			numRewardCoins = UnityEngine.Random.Range(rewardMin, rewardMax + 1);
		}
		
		return numRewardCoins;
	}

	/// <summary>
	/// Runs once: initializes the SDK, registers the interstitial events and creates six hidden
	/// banners, four smart banners and two medium rectangles, which the show helpers reveal only
	/// after they load.
	/// </summary>
	private void InitAdMobAds()
	{
		if (isInitAdMob) {
			return;
		}
		isInitAdMob = true;
		
		GoogleMobileAd.Init();
		
		GoogleMobileAd.AddKeyword("game");
		
		GoogleMobileAd.addEventListener("on_interstitial_ad_loaded", OnAdMobInterstisialsLoaded);
		GoogleMobileAd.addEventListener("on_interstitial_ad_opened", OnAdMobInterstisialsOpen);
		
		if(adMobBannerTitleFooter == null){
			adMobBannerTitleFooter = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			adMobBannerTitleFooter.ShowOnLoad = false;
		}

		if(adMobBannerSelectFooter == null){
			adMobBannerSelectFooter = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			adMobBannerSelectFooter.ShowOnLoad = false;
		}
		
		if(adMobBannerGameFooter == null){
			adMobBannerGameFooter = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			adMobBannerGameFooter.ShowOnLoad = false;
		}
		
		if(adMobBannerGameHeader == null){
			adMobBannerGameHeader = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
			adMobBannerGameHeader.ShowOnLoad = false;
		}
		
		if(adMobBannerPauseRect == null){
			adMobBannerPauseRect = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.MEDIUM_RECTANGLE);
			adMobBannerPauseRect.ShowOnLoad = false;
		}
		
		if(adMobBannerEndRect == null){
			adMobBannerEndRect = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.MEDIUM_RECTANGLE);
			adMobBannerEndRect.ShowOnLoad = false;
		}
		
		Debug.Log("Called InitAdmobAds");
	}
	
	/// <summary>
	/// Relies on InitAdMobAds having created every banner, which the flag check ensures.
	/// </summary>
	private void HideAdMobAds()
	{
		if (!isInitAdMob) {
			return;
		}
		
		adMobBannerTitleFooter.Hide();
		adMobBannerSelectFooter.Hide();
		adMobBannerGameFooter.Hide();
		adMobBannerGameHeader.Hide();
		adMobBannerPauseRect.Hide();
		adMobBannerEndRect.Hide();
	}
	
	/// <summary>
	/// Shows the banner only once it has loaded; an unloaded banner is skipped and the slot stays
	/// empty.
	/// </summary>
	private void ShowAdMobBannerTitleFooter()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerTitleFooter != null && adMobBannerTitleFooter.IsLoaded)
		{
			adMobBannerTitleFooter.Show();
		}
	}
	private void ShowAdMobBannerSelectFooter()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerSelectFooter != null && adMobBannerSelectFooter.IsLoaded){
			adMobBannerSelectFooter.Show();
		}
	}	
	private void ShowAdMobGameHeader()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerGameHeader != null && adMobBannerGameHeader.IsLoaded){
			adMobBannerGameHeader.Show();
		}
	}
	private void ShowAdMobGameFooter()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerGameFooter != null && adMobBannerGameFooter.IsLoaded){
			adMobBannerGameFooter.Show();
		}
	}	
	private void ShowAdMobPauseRect()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerPauseRect != null && adMobBannerPauseRect.IsLoaded){
			adMobBannerPauseRect.Show();
		}
	}
	private void ShowAdMobEndRect()
	{
		if (!isInitAdMob) {
			return;
		}
		if(adMobBannerEndRect != null && adMobBannerEndRect.IsLoaded){
			adMobBannerEndRect.Show();
		}
	}
	
	/// <summary>
	/// True when ads are on, a nonzero rate is set and the play count is past 5 and divisible by
	/// it: with rate 3, plays 6, 9 and 12 hit.
	/// </summary>
	public bool IsHitGameEndInterstitialDisplay()
	{
		if (!isInitAdMob) {
			return false;
		}
		
		if (isAdsFree) {
			return false;
		} else if (iRateInsteGameEnd == 0) {
			return false;
		} else if (5 < iPlayCount && iPlayCount % iRateInsteGameEnd == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts a load only when no interstitial is waiting; the loaded event then sets
	/// isInterstisialsAdReady.
	/// </summary>
	public void RequestAdMobInterstitial()
	{
		if (!isInitAdMob) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
				
		if(isInterstisialsAdReady == false){
			GoogleMobileAd.LoadInterstitialAd();
		}
	}
	
	/// <summary>
	/// Shows only a loaded interstitial; opening it clears the ready flag through
	/// OnAdMobInterstisialsOpen, so another RequestAdMobInterstitial is needed before the next one.
	/// </summary>
	private void ShowAdMobInterstitial()
	{
		if (!isInitAdMob) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(isInterstisialsAdReady == true){
			GoogleMobileAd.ShowInterstitialAd();
		}
	}
	
	void OnAdMobInterstisialsLoaded()
	{
		isInterstisialsAdReady = true;
	}
	
	void OnAdMobInterstisialsOpen()
	{
		isInterstisialsAdReady = false;
	}
	
	/// <summary>
	/// Fetches the banner component from each object and preloads the interstitial; a null object
	/// here throws, so all six must be set.
	/// </summary>
	private void InitNendAds()
	{
		scriptNendTitleBanner = objNendTitleBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptNendSelectBanner = objNendSelectBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptNendGameBanner = objNendGameBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptNendGameBannerF = objNendGameBannerF.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptNendPauseRect = objNendPauseRect.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptNendEndRect = objNendEndRect.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
	}
	
	/// <summary>
	/// Hides each banner component that was found and skips missing ones.
	/// </summary>
	private void HideNendAds()
	{
		if (scriptNendTitleBanner != null) {
			scriptNendTitleBanner.Hide();
		}
		if (scriptNendSelectBanner != null) {
			scriptNendSelectBanner.Hide();
		}
		if (scriptNendGameBanner != null) {
			scriptNendGameBanner.Hide();
		}
		if (scriptNendGameBannerF != null) {
			scriptNendGameBannerF.Hide();
		}
		if (scriptNendPauseRect != null) {
			scriptNendPauseRect.Hide();
		}
		if (scriptNendEndRect != null) {
			scriptNendEndRect.Hide();
		}
	}
	
	/// <summary>
	/// Shows the given banner, logging instead when it is null.
	/// </summary>
	private void ShowNendAds(NendUnityPlugin.AD.NendAd scriptNend)
	{
		if(scriptNend != null){
			scriptNend.Show();
			Debug.Log("ShowNendAds() OK");
		}else{
			Debug.Log("scriptNend = null");
		}
	}
	
	private void ShowNendInterstitial()
	{
		NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
	}
	
	/// <summary>
	/// Same setup as InitNendAds for the AppBank objects, without an interstitial.
	/// </summary>
	private void InitAppBankAds()
	{
		scriptAppBankTitleBanner = objAppBankTitleBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptAppBankSelectBanner = objAppBankSelectBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptAppBankGameBanner = objAppBankGameBanner.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptAppBankGameBannerF = objAppBankGameBannerF.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptAppBankPauseRect = objAppBankPauseRect.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
		scriptAppBankEndRect = objAppBankEndRect.GetComponent<NendUnityPlugin.AD.NendAdBanner>();
	}
	
	private void HideAppBankAds()
	{
		if (scriptAppBankTitleBanner != null) {
			scriptAppBankTitleBanner.Hide();
		}
		if (scriptAppBankSelectBanner != null) {
			scriptAppBankSelectBanner.Hide();
		}
		if (scriptAppBankGameBanner != null) {
			scriptAppBankGameBanner.Hide();
		}
		if (scriptAppBankGameBannerF != null) {
			scriptAppBankGameBannerF.Hide();
		}
		if (scriptAppBankPauseRect != null) {
			scriptAppBankPauseRect.Hide();
		}
		if (scriptAppBankEndRect != null) {
			scriptAppBankEndRect.Hide();
		}
	}
	
	
	private void ShowAppBankAds(NendUnityPlugin.AD.NendAd scriptAppBank)
	{
		if(scriptAppBank != null){
			scriptAppBank.Show();
			Debug.Log("ShowAppBankAds() OK");
		}else{
			Debug.Log("scriptAppBank = null");
		}
	}
	
	/// <summary>
	/// Registers seven custom-size slots scaled from 160-dpi units to pixels. Slots are added in
	/// the order title header, title footer, select, game header, game footer, pause, end, and the
	/// show and hide helpers address them as indexes 0 to 6, so that order must not change.
	/// </summary>
	private void InitAdfurikunCustomSize()
	{
		float fDiv = 1.0f;

        float width = 320.0f;
        float heightTitleHeader = 50.0f; // Banner
        float heightTitleFooter = 100.0f; // Banner
		float posTitleFooterX = 0.0f;
		float posTitleFooterY = 0.0f;
		
		float widthDlg = 300.0f;
		float heightDlg = 250.0f;
		float posPopUpX = 0.0f;
		float posPopUpY = 0.0f;
		
		string sAdIDTitleHeader = "YOUR_ADFURIKUN_ID_TITLE_HEADER_1";
		string sAdIDTitleFooter = "YOUR_ADFURIKUN_ID_TITLE_FOOTER_1";
		string sAdIDSelectFooter = "YOUR_ADFURIKUN_ID_SELECT_FOOTER_1";
		string sAdIDGameHeader = "YOUR_ADFURIKUN_ID_GAME_1";
		string sAdIDGameFooter = "YOUR_ADFURIKUN_ID_GAME_1";
		string sAdIDPauseRect = "YOUR_ADFURIKUN_ID_PAUSE_RECT_1";
		string sAdIDEndRect = "YOUR_ADFURIKUN_ID_END_RECT_1";
		
		//JP retina
		float f1pX = 160.0f / Screen.dpi;
		// f1pX is 160/dpi, rounded down to a multiple of 0.02 and then inverted: at 320 dpi it is
		// 0.5, so sizes double; at 480 dpi 0.333 becomes 0.32, giving 3.125.
		float fxX = 1.0f / ((float)Math.Truncate(f1pX * 50.0f) / 50.0f);
		Debug.Log("dpi:" + Screen.dpi.ToString() + " f1pX:" + f1pX.ToString() + " fxX:" + fxX.ToString());
		width *= fxX;
        heightTitleHeader *= fxX;
        heightTitleFooter *= fxX;
		
		sAdIDTitleHeader = "YOUR_ADFURIKUN_ID_TITLE_HEADER_2";
        sAdIDTitleFooter = "YOUR_ADFURIKUN_ID_TITLE_FOOTER_2";
        sAdIDSelectFooter = "YOUR_ADFURIKUN_ID_SELECT_FOOTER_2";
        sAdIDGameHeader = "YOUR_ADFURIKUN_ID_GAME_2";
        sAdIDGameFooter = "YOUR_ADFURIKUN_ID_GAME_2";
        sAdIDPauseRect = "YOUR_ADFURIKUN_ID_PAUSE_RECT_2";
        sAdIDEndRect = "YOUR_ADFURIKUN_ID_END_RECT_2";
		
		// Centres the banners horizontally; footers sit at the bottom using the 50-unit height.
		posTitleFooterX = (Screen.width - width) / 2.0f;
		posTitleFooterY = Screen.height - heightTitleHeader;
		
		widthDlg *= fxX;
        heightDlg *= fxX;

		// Pause and end rectangles are centred horizontally and placed at the bottom edge.
		posPopUpX = (Screen.width - widthDlg) / 2.0f;
		posPopUpY = Screen.height - heightDlg;

		
		Debug.Log("Screen.width:" + Screen.width.ToString()
		+ " Screen.height:" + Screen.height.ToString()
		+ " isScale2:" + isScale2x.ToString()
		+ " isScale3:" + isScale3x.ToString()
		+ " fScaleForGUI:" + fScaleForGUI.ToString()
		+ " fDiv:" + fDiv.ToString()
		);
		
		// The title header slot uses the 100-unit height; every other banner slot uses 50.
		scriptAdfuri.addCustomSizeAd(sAdIDTitleHeader, posTitleFooterX, 0, width, heightTitleFooter, AdfurikunBannerAd.AndroidTransition.FADE, false);//TitleHeader
		
		scriptAdfuri.addCustomSizeAd(sAdIDTitleFooter, posTitleFooterX, posTitleFooterY, width, heightTitleHeader, AdfurikunBannerAd.AndroidTransition.FADE, false); //TitleFooter
		
		scriptAdfuri.addCustomSizeAd(sAdIDSelectFooter, posTitleFooterX, posTitleFooterY, width, heightTitleHeader, AdfurikunBannerAd.AndroidTransition.FADE, false);//Select
		
		scriptAdfuri.addCustomSizeAd(sAdIDGameHeader, posTitleFooterX, 0, width, heightTitleHeader, AdfurikunBannerAd.AndroidTransition.FADE, false);//GameHeader
		
		scriptAdfuri.addCustomSizeAd(sAdIDGameFooter, posTitleFooterX, posTitleFooterY, width, heightTitleHeader, AdfurikunBannerAd.AndroidTransition.FADE, false);//GameFooter

		scriptAdfuri.addCustomSizeAd(sAdIDPauseRect, posPopUpX, posPopUpY, widthDlg, heightDlg, AdfurikunBannerAd.AndroidTransition.FADE, false); //PauseRect
		
		scriptAdfuri.addCustomSizeAd(sAdIDEndRect, posPopUpX, posPopUpY, widthDlg, heightDlg, AdfurikunBannerAd.AndroidTransition.FADE, false); //EndRect
	}

	/// <summary>
	/// Hides all seven slots by the indexes assigned in InitAdfurikunCustomSize.
	/// </summary>
	private void HideAdfuriAds()
	{
		if (scriptAdfuri != null) {
			scriptAdfuri.hideCustomSizeAd(0);
			scriptAdfuri.hideCustomSizeAd(1);
			scriptAdfuri.hideCustomSizeAd(2);
			scriptAdfuri.hideCustomSizeAd(3);
			scriptAdfuri.hideCustomSizeAd(4);
			scriptAdfuri.hideCustomSizeAd(5);
			scriptAdfuri.hideCustomSizeAd(6);
		}
	}

	/// <summary>
	/// Index 0 is the title header slot; each show helper below uses the index of its own slot.
	/// </summary>
	private void ShowAdsAdfuriTitleHeader()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(0);
		}
	}
	private void ShowAdsAdfuriTitleFooter()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(1);
		}
	}
	private void ShowAdsAdfuriSelect()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(2);
		}
	}
	private void ShowAdsAdfuriGameHeader()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(3);
		}
	}
	private void ShowAdsAdfuriGameFooter()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(4);
		}
	}
	private void ShowAdsAdfuriPauseRect()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(5);
		}
	}
	private void ShowAdsAdfuriEndRect()
	{
		if(isAdsFree){
			return;
		}
		if(scriptAdfuri != null){
			scriptAdfuri.showCustomSizeAd(6);
		}
	}
	
	/// <summary>
	/// Sets the spot IDs, registers two full-screen and six inline spots under the publisher and
	/// media IDs, starts each one, then tries the launch pop-up straight away.
	/// </summary>
	private void InitImobaileADs()
	{
		sImobaMediaID = "YOUR_IMOBILE_MEDIA_ID_2";
		sImobaSpotTitleBanner = "YOUR_IMOBILE_SPOT_TITLE_2";
		sImobaSpotSelectBanner = "YOUR_IMOBILE_SPOT_SELECT_2";
		sImobaSpotGameBanner = "YOUR_IMOBILE_SPOT_GAME_2";
		sImobaSpotGameBannerF = "YOUR_IMOBILE_SPOT_GAMEF_2";
		sImobaSpotPause = "YOUR_IMOBILE_SPOT_PAUSE_2";
		sImobaSpotEnd = "YOUR_IMOBILE_SPOT_END_2";
		sImobaSpotInste = "YOUR_IMOBILE_SPOT_INSTE_2";
		sImobaSpotPopUp = "YOUR_IMOBILE_SPOT_POPUP_2";
		
		IMobileSdkAdsUnityPlugin.registerFullScreen(sImobaPubID, sImobaMediaID, sImobaSpotInste);
		IMobileSdkAdsUnityPlugin.registerFullScreen(sImobaPubID, sImobaMediaID, sImobaSpotPopUp);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotTitleBanner);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotSelectBanner);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotGameBanner);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotGameBannerF);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotPause);
		IMobileSdkAdsUnityPlugin.registerInline(sImobaPubID, sImobaMediaID, sImobaSpotEnd);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotInste);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotPopUp);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotTitleBanner);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotSelectBanner);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotGameBanner);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotGameBannerF);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotPause);
		IMobileSdkAdsUnityPlugin.start(sImobaSpotEnd);
		
		// Runs inside InitAd, so it sees the play count and rate known at that moment; before the
		// config arrives the rate is 0 and nothing shows.
		ShowImobaAdsPopUp();
	}
	
	/// <summary>
	/// Hides by stored view ID, including slots still at 0 that were never created.
	/// </summary>
	private void HideImobaAds()
	{
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDTitleBanner, false);
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDSelectBanner, false);
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDGameBanner, false);
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDGameBannerF, false);
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDGamePause, false);
		IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDGameEnd, false);
	}
	
	public void ShowImobaAdsInste()
	{
		IMobileSdkAdsUnityPlugin.show(sImobaSpotInste);
	}
	
	/// <summary>
	/// Launch pop-up for Japanese users only, from the third play on, when the play count is a
	/// multiple of the configured rate: with rate 4, plays 4, 8 and 12 show it and play 2 never
	/// does.
	/// </summary>
	public void ShowImobaAdsPopUp()
	{
		Debug.Log("ShowImobaAdsPopUp:" + iPlayCount.ToString() + " rate:" + iAdLaunchPopUpRate.ToString());
		
		if (isAdsFree) {
			return;
		}
		
		if (!isJP) {
			return;
		}
		
		if (iPlayCount < 3) {
			return;
		}
		
		if (iAdLaunchPopUpRate <= 0) {
			return;
		}
		
		if ((iPlayCount % iAdLaunchPopUpRate) != 0) {
			return;
		}
		
		Debug.Log ("ShowImobaAdsPopUp Called");
		IMobileSdkAdsUnityPlugin.show(sImobaSpotPopUp);
	}
	
	/// <summary>
	/// The first call creates the view and keeps its ID; later calls only make that view visible
	/// again.
	/// </summary>
	private void ShowImobaAdsTitleBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDTitleBanner == 0) {
			iAdViewIDTitleBanner = IMobileSdkAdsUnityPlugin.show(sImobaSpotTitleBanner, IMobileSdkAdsUnityPlugin.AdType.INLINE_TOP, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDTitleBanner, true);
		}
	}
	private void ShowImobaAdsSelectBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDSelectBanner == 0) {
			iAdViewIDSelectBanner = IMobileSdkAdsUnityPlugin.show(sImobaSpotSelectBanner, IMobileSdkAdsUnityPlugin.AdType.INLINE_TOP, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility(iAdViewIDSelectBanner, true);
		}
	}
	private void ShowImobaAdsGameBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDGameBanner == 0) {
			iAdViewIDGameBanner = IMobileSdkAdsUnityPlugin.show(sImobaSpotGameBanner, IMobileSdkAdsUnityPlugin.AdType.INLINE_TOP, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility(iAdViewIDGameBanner, true);
		}
	}
	private void ShowImobaAdsGameBannerF()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDGameBannerF == 0) {
			iAdViewIDGameBannerF = IMobileSdkAdsUnityPlugin.show(sImobaSpotGameBannerF, IMobileSdkAdsUnityPlugin.AdType.INLINE_TOP, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility (iAdViewIDGameBannerF, true);
		}
	}
	private void ShowImobaAdsPauseRect()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDGamePause == 0) {
			iAdViewIDGamePause = IMobileSdkAdsUnityPlugin.show(sImobaSpotPause, IMobileSdkAdsUnityPlugin.AdType.INFEED_BANNER_468_180, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility(iAdViewIDGamePause, true);
		}
	}
	private void ShowImobaAdsEndRect()
	{
		if (isAdsFree) {
			return;
		}
		if (!isJP) {
			return;
		}
		
		if (iAdViewIDGameEnd == 0) {
			iAdViewIDGameEnd = IMobileSdkAdsUnityPlugin.show(sImobaSpotEnd, IMobileSdkAdsUnityPlugin.AdType.INFEED_BANNER_468_180, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
		} else {
			IMobileSdkAdsUnityPlugin.setVisibility(iAdViewIDGameEnd, true);
		}
	}

	private void InitZucksADs()
	{
	}

	private void HideZucksAds()
	{
	}

	/// <summary>
	/// Shows a 320 by 50 banner when the banner object exists.
	/// </summary>
	private void ShowZucksTitleBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksTitleBanner != null) {
			zucksTitleBanner.ShowRelative (320.0f, 50.0f, zucksMediaIDTitle);
		}
	}
	private void ShowZucksSelectBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksSelectBanner != null) {
			zucksSelectBanner.ShowRelative (320.0f, 50.0f, zucksMediaIDSelect);
		}
	}
	private void ShowZucksGameBanner()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksGameBanner != null) {
			zucksGameBanner.ShowRelative (320.0f, 50.0f, zucksMediaIDGame);
		}
	}
	private void ShowZucksGameBannerF()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksGameBannerF != null) {
			zucksGameBannerF.ShowRelative (320.0f, 50.0f, zucksMediaIDGameF);
		}
	}
	private void ShowZucksPauseRect()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksPauseRect != null) {
			zucksPauseRect.ShowRelative (300.0f, 250.0f, zucksMediaIDPause);
		}
	}
	
	private void ShowZucksEndRect()
	{
		if (isAdsFree) {
			return;
		}
		if (zucksEndRect != null) {
			zucksEndRect.ShowRelative (300.0f, 250.0f, zucksMediaIDEnd);
		}
	}
	
	/// <summary>
	/// Hides ads of every network once ads have been set up; the screen-level ShowAds* methods call
	/// it before showing their own.
	/// </summary>
	public void HideAdAll()
	{
		if (!isInitAd) {
			return;
		}
		
		HideImobaAds();
		
		//AdScale
		HideAdfuriAds();
		HideNendAds();
		HideAppBankAds();
		//AdMob
		HideAdMobAds();
		//Zucks
		HideZucksAds();
	}
	
	/// <summary>
	/// For the title screen only: hides everything, shows the title header slot, then one footer
	/// network picked from adOrderTitle by iPlayCount modulo its length. Codes 2, 3, 5, 6, 8 and 9
	/// map to the helpers below and anything else falls back to the AdMob footer; with order 2,6,9
	/// and play count 7, index 1 selects 6.
	/// </summary>
	public void ShowAdsTitle()
	{
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderTitle == null){
			return;
		}
		
		if (gmstate != GameState.TITLE) {
			return;
		}
		
		HideAdAll();
		
		Debug.Log("ShowAdsTitle()");
		
		ShowAdsAdfuriTitleHeader();
		
		int len = adOrderTitle.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderTitle[orderIndex];
		Debug.Log("sAdNW:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendAds(scriptNendTitleBanner);
			break;
		case "3": //Imoba
			ShowImobaAdsTitleBanner();
			break;
		case "5": //AppBank
			ShowAppBankAds(scriptAppBankTitleBanner);
			break;
		case "6": //Admob
			ShowAdMobBannerTitleFooter();
			break;
		case "8": //Zucks
			ShowZucksTitleBanner();
			break;
		case "9": //AdScale
			ShowAdsAdfuriTitleFooter();
			break;
		default: //Admob
			ShowAdMobBannerTitleFooter();
			break;
		}
	}
	
	/// <summary>
	/// Same selection as ShowAdsTitle for the set and puzzle selection screens, without a header
	/// slot.
	/// </summary>
	public void ShowAdsSelect()
	{
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderSelect == null){
			return;
		}
		
		if (gmstate != GameState.SETSELECT && gmstate != GameState.PUZZLESELECT) {
			return;
		}
		
		HideAdAll();
		
		Debug.Log("ShowAdsSelect()");
		
		int len = adOrderSelect.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderSelect[orderIndex];
		Debug.Log("sAdNW:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendAds(scriptNendSelectBanner);
			break;
		case "3": //Imoba
			ShowImobaAdsSelectBanner();
			break;
		case "5": //AppBank
			ShowAppBankAds(scriptAppBankSelectBanner);
			break;
		case "6": //Admob
			ShowAdMobBannerSelectFooter();
			break;
		case "8": //Zucks
			ShowZucksSelectBanner();
			break;
		case "9": //AdScale
			ShowAdsAdfuriSelect();
			break;
		default: //Admob
			ShowAdMobBannerSelectFooter();
			break;
		}
		
	}
	
	/// <summary>
	/// Game screens: the header uses adOrderGame[iPlayCount % len] unless isNoHeaderAd, and the
	/// footer uses the next entry, so with order 2,6 and play count 4 the header is 2 and the
	/// footer 6, while a one-entry list puts the same network in both places.
	/// </summary>
	public void ShowAdsGame()
	{
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderGame == null){
			return;
		}
		
		if (gmstate != GameState.LOADING && gmstate != GameState.PLAYING && gmstate != GameState.READY && gmstate != GameState.SHUFFLE && gmstate != GameState.GAMEEND) {
			return;
		}
		
		HideAdAll();
		
		Debug.Log("ShowAdsGame()");
		
		int len = adOrderGame.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderGame[orderIndex];
		if (isNoHeaderAd){
			Debug.Log ("Hide Header Ad : w:" + Screen.width.ToString() + " h:" + Screen.height.ToString());
		} else {
			Debug.Log ("sAdNW:" + sAdNW);
			switch(sAdNW){
			case "2": //Nend
				ShowNendAds(scriptNendGameBanner);
				break;
			case "3": //Imoba
				ShowImobaAdsGameBanner();
				break;
			case "5": //AppBank
				ShowAppBankAds(scriptAppBankGameBanner);
				break;
			case "6": //Admob
				ShowAdMobGameHeader();
				break;
			case "8": //Zucks
				ShowZucksGameBanner();
				break;
			case "9": //AdScale
				ShowAdsAdfuriGameHeader();
				break;
			default: //Admob
				ShowAdMobGameHeader();
				break;
			}
		}
		// The footer is chosen even when the header is suppressed.
		orderIndex = (iPlayCount + 1) % len;
		sAdNW = adOrderGame[orderIndex];
		Debug.Log ("sAdNW footer:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendAds(scriptNendGameBannerF);
			break;
		case "3": //Imoba
			ShowImobaAdsGameBannerF();
			break;
		case "5": //AppBank
			ShowAppBankAds(scriptAppBankGameBannerF);
			break;
		case "6": //Admob
			ShowAdMobGameFooter();
			break;
		case "8": //Zucks
			ShowZucksGameBannerF();
			break;
		case "9": //AdScale
			ShowAdsAdfuriGameFooter();
			break;
		default: //Admob
			ShowAdMobGameFooter();
			break;
		}		
	}
	/// <summary>
	/// Header half of ShowAdsGame without HideAdAll, so a footer already on screen stays.
	/// </summary>
	public void ShowAdsGameHeaderOnly()
	{
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderGame == null){
			return;
		}
		
		if (gmstate != GameState.LOADING && gmstate != GameState.PLAYING && gmstate != GameState.READY && gmstate != GameState.SHUFFLE && gmstate != GameState.GAMEEND) {
			return;
		}
		
		Debug.Log("ShowAdsGameHeaderOnly()");
		
		int len = adOrderGame.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderGame[orderIndex];
		if (isNoHeaderAd){
			Debug.Log ("Hide Header Ad : w:" + Screen.width.ToString() + " h:" + Screen.height.ToString());
		} else {
			Debug.Log ("sAdNW:" + sAdNW);
			switch(sAdNW){
			case "2": //Nend
				ShowNendAds(scriptNendGameBanner);
				break;
			case "3": //Imoba
				ShowImobaAdsGameBanner();
				break;
			case "5": //AppBank
				ShowAppBankAds(scriptAppBankGameBanner);
				break;
			case "6": //Admob
				ShowAdMobGameHeader();
				break;
			case "8": //Zucks
				ShowZucksGameBanner();
				break;
			case "9": //AdScale
				ShowAdsAdfuriGameHeader();
				break;
			default: //Admob
				ShowAdMobGameHeader();
				break;
			}
		}
	}

	/// <summary>
	/// HideAdAll runs before the checks, so old ads are cleared even when no rectangle follows;
	/// screens wider than 0.58 width-to-height that are not large get no pause rectangle.
	/// </summary>
	public void ShowAdsPause()
	{
		HideAdAll();
		
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderPause == null){
			return;
		}
		
		if (gmstate != GameState.PAUSE) {
			return;
		}
		
		if (isNoHeaderAd && !isIPad) {
			return;
		}
		
		Debug.Log("ShowAdsPause()");
		
		int len = adOrderPause.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderPause[orderIndex];
		Debug.Log("sAdNW:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendAds(scriptNendPauseRect);
			break;
		case "3": //Imoba
			ShowImobaAdsPauseRect();
			break;
		case "5": //AppBank
			ShowAppBankAds(scriptAppBankPauseRect);
			break;
		case "6": //Admob
			ShowAdMobPauseRect();
			break;
		case "8": //Zucks
			ShowZucksPauseRect();
			break;
		case "9": //AdScale
			ShowAdsAdfuriPauseRect();
			break;
		default: //Admob
			ShowAdMobPauseRect();
			break;
		}
	}
	
	/// <summary>
	/// Same flow as ShowAdsPause for the game-end state, using adOrderEnd.
	/// </summary>
	public void ShowAdsEnd()
	{
		HideAdAll();
		
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderEnd == null){
			return;
		}
		
		if (gmstate != GameState.GAMEEND) {
			return;
		}
		
		if (isNoHeaderAd && !isIPad) {
			return;
		}
		
		Debug.Log("ShowAdsEnd()");
		
		int len = adOrderEnd.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iPlayCount % len;
		string sAdNW = adOrderEnd[orderIndex];
		Debug.Log("sAdNW:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendAds(scriptNendEndRect);
			break;
		case "3": //Imoba
			ShowImobaAdsEndRect();
			break;
		case "5": //AppBank
			ShowAppBankAds(scriptAppBankEndRect);
			break;
		case "6": //Admob
			ShowAdMobEndRect();
			break;
		case "8": //Zucks
			ShowZucksEndRect();
			break;
		case "9": //AdScale
			ShowAdsAdfuriEndRect();
			break;
		default: //Admob
			ShowAdMobEndRect();
			break;
		}
	}
	
	/// <summary>
	/// Picks an interstitial network from adOrderInste by iInsteCounter, then advances and saves
	/// the counter, so order 3,6 alternates between the two networks call by call and across
	/// launches. Codes other than 2, 3 and 6 fall back to AdMob.
	/// </summary>
	public void ShowAdsInterstitial()
	{
		if (!isInitAd) {
			return;
		}
		
		if (isAdsFree) {
			return;
		}
		
		if(adOrderInste == null){
			return;
		}
		
		Debug.Log("ShowAdsInterstitial()");
		
		int len = adOrderInste.Length;
		if(len <= 0){
			return;
		}
		int orderIndex = iInsteCounter % len;
		string sAdNW = adOrderInste[orderIndex];
		Debug.Log("Inste sAdNW:" + sAdNW);
		switch(sAdNW){
		case "2": //Nend
			ShowNendInterstitial();
			break;
		case "3": //Imoba
			ShowImobaAdsInste();
			break;
		case "6": //Admob
			ShowAdMobInterstitial();
			break;
		default: //Admob
			ShowAdMobInterstitial();
			break;
		}
		
		// Advances even when the chosen network had nothing ready, so the rotation moves on
		// regardless.
		iInsteCounter++;
		SaveData();
	}
}
