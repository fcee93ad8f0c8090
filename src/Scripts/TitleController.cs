/*
 * Runs the title screen. Start shows the coin count, opens the login-bonus dialog on a bonus day,
 * opens the alert dialog once and saves that it was shown, then signs in to Social. Update starts
 * the ads once DataManager reports its config loaded, and the start button moves to the Select
 * scene.
 */
using UnityEngine;
using System.Collections;

// タイトル画面
public class TitleController : MonoBehaviour {
	public UILabel lblCoin;
	public GameObject objDialogLoginBonus;
	public GameObject objDialogAlert;

	private DataManager dm;
	private bool isShownAd = false;

	// Use this for initialization
	void Start () {
		dm = SingletonMonoBehaviour<DataManager>.Instance;
		DrawNumCoin();

		// ログインボーナス
		if (dm.IsDayOfLoginBonus()) {
			objDialogLoginBonus.SetActive(true);
		}

		// 通知のお知らせ（初回のみ）
		if (dm.iSubscrAlert == 0) {
			objDialogAlert.SetActive(true);
			dm.iSubscrAlert = 1;
			dm.SaveData();
		}

		// [Social] サインイン
		Social.localUser.Authenticate((bool success) => {
			dm.isSocialSuccess = success;
		});
	}

	// Update is called once per frame
	void Update () {
		// 設定の読み込みが終わったら広告
		if (!isShownAd && dm.isConfigLoaded) {
			isShownAd = true;
			dm.InitAd();
			dm.ShowAdsTitle();
		}
	}

	public void DrawNumCoin()
	{
		lblCoin.text = dm.NumOfCoinsForLabel();
	}

	public void PushedStartButton()
	{
		SoundManager.Instance.PlaySE(0);
		dm.gmstate = DataManager.GameState.SETSELECT;
		Application.LoadLevel("Select");
	}
}
