/*
 * Drives the end-of-game panel as a chain of tweens. OnEnable fades in the container and the
 * congratulation label. Each AnimationEnd method then reveals the next element: score caption,
 * score, reward caption, reward and finally the buttons. SetLabelScoreAndReward has to run before
 * the score tween ends, because AnimationEndScore reads isNoReward and isBest. A zero reward skips
 * the reward tweens and may offer gift coins, unlocked by watching a rewarded video.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class GameEndGUIController : MonoBehaviour
{
	public TweenAlpha tweenAlphaContainer;
	public TweenAlpha tweenAlphaLabelCongra;
	public TweenScale tweenScaleLabelCongra;
	public UIPlayTween twPlay;
	public TweenScale tweenScaleScoreCapt;
	public TweenScale tweenScaleScore;
	public TweenScale tweenScaleRewardCapt;
	public TweenScale tweenScaleReward;
	public TweenAlpha tweenAlphaButtons;
	public UILabel lblCloseMsg;
	public UIButton btnCloseOpen;
	public TweenAlpha tweenAlphaGameEndMiniContanier;

	public UILabel lblScoreCapt;
	public UILabel lblScoreMiniCapt;
	public UILabel lblRewardCapt;
	public UILabel lblShare;

	public UILabel lblScore;
	public UILabel lblScoreMini;
	public UILabel lblReward;

	public GameObject objLabelBest;

	public UIButton btnGift;
	public UILabel lblGiftRewardCoin;
	public UILabel lblGiftMessage;
	public TweenScale tweenScaleGift;

	private bool isWindowMini;
	private bool isNoReward;
	private bool isBest;
	private int iNumOfGiftRewardCoins;
	private bool isGotReward;


	// Use this for initialization
	void Start ()
	{
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		// Every revealed element starts inactive so the tween chain can switch each one on in
		// turn. The close hint is shown only while the saved iCloseMsgHide flag is 0.
		tweenScaleScoreCapt.gameObject.SetActive (false);
		tweenScaleScore.gameObject.SetActive (false);
		tweenScaleRewardCapt.gameObject.SetActive (false);
		tweenScaleReward.gameObject.SetActive (false);
		tweenAlphaButtons.gameObject.SetActive (false);
		objLabelBest.SetActive (false);

		lblScoreCapt.text = dm.LocalStr ("SCORE");
		lblScoreMiniCapt.text = dm.LocalStr ("SCORE");
		lblRewardCapt.text = dm.LocalStr ("REWARD");
		lblShare.text = dm.LocalStr ("SHARE");
		lblCloseMsg.text = dm.LocalStr ("SEE COMP PUZZLE");
		lblCloseMsg.gameObject.SetActive (dm.iCloseMsgHide == 0);
		btnGift.gameObject.SetActive (false);
		lblGiftRewardCoin.gameObject.SetActive (false);
		lblGiftMessage.gameObject.SetActive (false);
	}
	
	void Update ()
	{
	}

	void OnEnable ()
	{
		tweenAlphaContainer.enabled = true;
		tweenAlphaContainer.PlayForward ();
		// ラベルのアルファアニメーションはここで開始する
		tweenAlphaLabelCongra.enabled = true;
		tweenAlphaLabelCongra.PlayForward ();
		tweenScaleLabelCongra.enabled = true;
		tweenScaleLabelCongra.PlayForward ();
	}

	public void AnimationEndShowLabelCongra ()
	{
		// The congratulation tweens are disabled once they finish so they do not replay, and the
		// chain moves on to the score caption.
		tweenAlphaLabelCongra.enabled = false;
		tweenScaleLabelCongra.enabled = false;
		twPlay.Play (true);
		tweenScaleScoreCapt.gameObject.SetActive (true);
		tweenScaleScoreCapt.enabled = true;
		tweenScaleScoreCapt.PlayForward ();

		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		if (dm.isNoHeaderAd && (!dm.isIPad)) {
			// iPhoneのリターンだし、IPadバナー代わりの広告ではない場合ならは何もしない。
		} else {
			dm.ShowAdsEnd ();
			dm.ShowAdsGameHeaderOnly ();
		}
	}

	public void AnimationEndScoreCapt ()
	{
		tweenScaleScore.gameObject.SetActive (true);
		tweenScaleScore.enabled = true;
		tweenScaleScore.PlayForward ();
	}

	public void AnimationEndScore ()
	{
		// With a reward, the chain continues through the reward caption. Without one, it jumps
		// straight to AnimationEndReward, so the buttons still appear.
		if (!isNoReward) {
			tweenScaleRewardCapt.gameObject.SetActive (true);
			tweenScaleRewardCapt.enabled = true;
			tweenScaleRewardCapt.PlayForward ();
		} else {
			AnimationEndReward ();
		}
		if (isBest) {
			Debug.Log ("isBest");
			objLabelBest.SetActive (true);
		}
	}

	public void AnimationEndRewardCapt ()
	{
		tweenScaleReward.gameObject.SetActive (true);
		tweenScaleReward.enabled = true;
		tweenScaleReward.PlayForward ();
	}

	public void AnimationEndReward ()
	{
		tweenAlphaButtons.gameObject.SetActive (true);
		tweenAlphaButtons.enabled = true;
		tweenAlphaButtons.PlayForward ();

		// ShowGiftButton returns at once when a reward was given. The gift therefore appears only
		// for a zero reward, and only when DataManager's IsHitGiftReward check passes.
		ShowGiftButton ();

		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		if (dm.IsHitGameEndInterstitialDisplay ()) {
			dm.ShowAdsInterstitial ();
		}
	}

	public void AnimationEndButtons ()
	{
		btnCloseOpen.gameObject.SetActive (true);
	}

	public void AnimationEndCloseOpen ()
	{
		// isWindowMini is flipped here, so the button shows "Expand" while it is true and "Minus"
		// while it is false. Every sprite state is set to the same name.
		isWindowMini = !isWindowMini;
		UISprite sprite = btnCloseOpen.gameObject.GetComponent<UISprite> ();
		string spName;
		if (isWindowMini) {
			sprite.spriteName = "Expand";
			spName = sprite.spriteName;
			btnCloseOpen.normalSprite = spName;
			btnCloseOpen.hoverSprite = btnCloseOpen.pressedSprite = spName;
		} else {
			sprite.spriteName = "Minus";
			spName = sprite.spriteName;
			btnCloseOpen.normalSprite = spName;
			btnCloseOpen.hoverSprite = btnCloseOpen.pressedSprite = spName;
		}
	}



	public void ShowGiftButton ()
	{
		if (!isNoReward) {
			return;
		}
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		bool isHitGiftReward = dm.IsHitGiftReward ();
		if (!isHitGiftReward) {
			// Gift は出ない。
			return;
		}
		// Gift は出る。
		iNumOfGiftRewardCoins = dm.numOfGiftRewardCoins();
		Debug.Log ("iNumOfGiftRewardCoins:" + iNumOfGiftRewardCoins.ToString ());
		// The coin amount is fixed now but shown as "??" until the video finishes. Resetting
		// isGotReward allows one grant for this gift.
		isGotReward = false;
		btnGift.gameObject.SetActive (true);
		lblGiftRewardCoin.text = "??";
		lblGiftRewardCoin.gameObject.SetActive (true);
		lblGiftMessage.text = dm.LocalStr ("GIFT_MESSAGE");
		lblGiftMessage.gameObject.SetActive (true);

	}

	public void SetLabelScoreAndReward (int iScore, int iReward, bool isBest)
	{
		// The "#,0" format keeps a zero score visible: 0 prints "0" and 1234567 prints
		// "1,234,567".
		lblScore.text = iScore.ToString ("#,0");
		lblScoreMini.text = iScore.ToString ("#,0");
		lblReward.text = iReward.ToString ();
		if (iReward == 0) {
			Debug.Log ("No Reward");
			isNoReward = true;
		} else {
			Debug.Log ("Rewarded");
			isNoReward = false;
		}
		this.isBest = isBest;
	}


	public void PushedRewardMovieButton ()
	{
		Debug.Log ("PushedRewardMovieButton");
		// Once a video has paid out, further presses do nothing.
		if (isGotReward) {
			// 既に報酬コインをもらっている
			return;
		}
		SoundManager.Instance.PlaySE (0);
		// 動画の再生中の処理をする。
		ShowOptions opts = new ShowOptions ();
		opts.pause = true;
		opts.resultCallback = (result) => {
			Debug.Log (result.ToString ());
			if (result == ShowResult.Finished) {
				// 動画視聴が完了した場合に、このブロックが実行されます。
				lblGiftRewardCoin.text = iNumOfGiftRewardCoins.ToString ();
				SingletonMonoBehaviour<DataManager>.Instance.IncreaseCoin (iNumOfGiftRewardCoins);
				// Setting isGotReward blocks a second grant, and disabling tweenScaleGift stops
				// the gift's scale animation.
				isGotReward = true;
				tweenScaleGift.enabled = false;
			}
			// スキップボタンを押した場合は、何も起こりません。
		}; 

		// 表示する（コールバックを使用したオーバーロード版）。
		Advertisement.Show (SingletonMonoBehaviour<DataManager>.Instance.UNITY_AD_ZONE_REWARDED, opts);
	}

	public void PushedCloseOpen ()
	{
		SingletonMonoBehaviour<DataManager>.Instance.HideAdAll ();
		// Close/Openを押したら、広告はもう出ず、広告領域は画面下部の部品が自動的に上に来る。
		lblCloseMsg.gameObject.SetActive (false);
		// このメッセージはこれから消して
		SingletonMonoBehaviour<DataManager>.Instance.iCloseMsgHide = 1;
		// Close/Open押したからＯＫを保存
		SingletonMonoBehaviour<DataManager>.Instance.SaveData ();
		// Branches on isWindowMini, which only AnimationEndCloseOpen changes. When it is true, the
		// full container fades back in and the mini one fades out. Otherwise the container fades
		// out, the mini panel is activated and faded in, and a screen capture follows.
		if (isWindowMini) { // ミニ画面が出ていれば
			tweenAlphaContainer.PlayForward ();
			tweenAlphaGameEndMiniContanier.PlayReverse ();
		} else { // 通常の画面が出ていたら
			tweenAlphaContainer.PlayReverse ();
			tweenAlphaGameEndMiniContanier.gameObject.SetActive (true);
			tweenAlphaGameEndMiniContanier.PlayForward ();
			// 秒待ってからキャプチャとする。
			StartCoroutine (CaptureScreen (0.4f));
		}
	}


	private IEnumerator CaptureScreen (float waitTime)
	{
		// The 0.4-second wait gives the panel switch time to take effect before TakeScreenCapture
		// runs.
		yield return new WaitForSeconds (waitTime);
		Debug.Log ("CaptureScreen");
		SingletonMonoBehaviour<DataManager>.Instance.TakeScreenCapture ();
	}


}
