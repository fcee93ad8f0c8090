/*
 * Runs the in-app purchase dialog for three coin packs, an ads-free item and a restore action.
 * Each purchase button plays a sound and then calls PurchaseCoin. PurchaseCoin locks every button,
 * shows the loading label and passes the product ID to InAppBilling. The dialog listens for the
 * cancel and failure events only while it is enabled, and both handlers undo the lock.
 * EndAnimationMsg also undoes the lock after the completion message tween. The frame tween and
 * EndAnimationScalingFrame handle opening and closing.
 */
using UnityEngine;
using System.Collections;

public class DialogCoinPurchase : MonoBehaviour
{
    public GameObject objCallBackDrawNumCoin;

    public TweenScale tweenFrame;

    public UILabel lblLoading;
    public UILabel lblNum1;
    public UILabel lblNum2;
    public UILabel lblNum3;
    public UILabel lblNumAdsFree;
    public UILabel lblPrice1;
    public UILabel lblPrice2;
    public UILabel lblPrice3;
    public UILabel lblPriceAdsFree;
    public UILabel lblCpatAdsFree;
    public UILabel lblCaptRestore;
    public UILabel lblMsg;
    public TweenScale tweenScaleMsg;

    public UIButton btnClose;
    public UILabel lblButtonCaption;

    /// <summary>
    /// Both tables are keyed by the product ID constants below and are filled in Start, so they are
    /// null until Start has run.
    /// </summary>
    private Hashtable tblLabelNum;
    private Hashtable tblLabelPrice;
    private bool canBuy = false;
    private bool isShown = false;

    private readonly string P_ID_COIN_1 = "swappuz.coin1";
    private readonly string P_ID_COIN_2 = "swappuz.coin2";
    private readonly string P_ID_COIN_3 = "swappuz.coin3";
    private readonly string P_ID_ADSFREE = "swappuz.adsfree";



    void OnEnable()
    {
        tweenFrame.PlayForward();
        // Handlers are added here and removed in OnDisable, so they fire only while the dialog is
        // visible. Re-enabling the dialog never adds a second copy of a handler.
        InAppBilling.purchaseCancelledEvent += purchaseCancelled;
        InAppBilling.purchaseFailedEvent += purchaseFailed;
    }

    void OnDisable()
    {
        InAppBilling.purchaseCancelledEvent -= purchaseCancelled;
        InAppBilling.purchaseFailedEvent -= purchaseFailed;
    }

    // Use this for initialization
    void Start()
    {

        tblLabelNum = new Hashtable();
        tblLabelNum.Add(P_ID_COIN_1, lblNum1);
        tblLabelNum.Add(P_ID_COIN_2, lblNum2);
        tblLabelNum.Add(P_ID_COIN_3, lblNum3);
        tblLabelNum.Add(P_ID_ADSFREE, lblNumAdsFree);
        tblLabelPrice = new Hashtable();
        tblLabelPrice.Add(P_ID_COIN_1, lblPrice1);
        tblLabelPrice.Add(P_ID_COIN_2, lblPrice2);
        tblLabelPrice.Add(P_ID_COIN_3, lblPrice3);
        tblLabelPrice.Add(P_ID_ADSFREE, lblPriceAdsFree);
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblMsg.text = "購入が完了しました。";
            lblButtonCaption.text = "閉じる";
        }
        else
        {
            lblMsg.text = "The purchase have been completed.";
            lblButtonCaption.text = "Close";
        }
        // The completion message starts hidden, and EndAnimationMsg hides it again after its
        // tween.
        lblMsg.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each button is found as a component on the parent of its label. Once DataManager reports
    /// ads-free, the ads-free and restore buttons stay disabled even when isOn is true, so
    /// unlocking after a purchase never reopens them.
    /// </summary>
    private void EnableDisableButtons(bool isOn)
    {
        UIButton btn1 = lblNum1.parent.GetComponent<UIButton>();
        btn1.isEnabled = isOn;
        UIButton btn2 = lblNum2.parent.GetComponent<UIButton>();
        btn2.isEnabled = isOn;
        UIButton btn3 = lblNum3.parent.GetComponent<UIButton>();
        btn3.isEnabled = isOn;
        UIButton btnAdsFree = lblNumAdsFree.parent.GetComponent<UIButton>();
        btnAdsFree.isEnabled = isOn & (!SingletonMonoBehaviour<DataManager>.Instance.isAdsFree);
        UIButton btnRestore = lblCaptRestore.parent.GetComponent<UIButton>();
        btnRestore.isEnabled = isOn & (!SingletonMonoBehaviour<DataManager>.Instance.isAdsFree);
    }

    // 区切り文字より手前の文字列以外を捨てる
    // iPhoneのラベルに勝手に通貨記号が付くのでその対策

    private string StringBeforeSpace(string sSource)
    {
        // Example: "120 X" yields "120", " 120" yields an empty string, and a string without a
        // space is returned whole.
        int iIndex = sSource.IndexOf(' ');
        if (iIndex < 0)
        {
            return sSource;
        }
        return sSource.Substring(0, iIndex);
    }

    public void PushedCloseButton()
    {
        SoundManager.Instance.PlaySE(1);
        tweenFrame.PlayReverse();
    }

    /// <summary>
    /// Each call flips isShown. The first call marks the dialog open and the next deactivates the
    /// GameObject, so it must be called once when the opening tween ends and once when the reverse
    /// tween ends.
    /// </summary>
    public void EndAnimationScalingFrame()
    {
        if (isShown)
        {
            isShown = false;
            gameObject.SetActive(false);
        }
        else
        {
            isShown = true;
        }
    }

    /// <summary>
    /// Returns the dialog to its idle state after the completion message tween. The tween is
    /// rewound so it can play again on the next purchase, and the purchase buttons and Close are
    /// unlocked.
    /// </summary>
    public void EndAnimationMsg()
    {
        tweenScaleMsg.ResetToBeginning();
        EnableDisableButtons(true);
        lblMsg.gameObject.SetActive(false);
        btnClose.isEnabled = true;
    }

    // コインパック購入ボタン
    public void PushedCoin1()
    {
        SoundManager.Instance.PlaySE(0);
        PurchaseCoin(P_ID_COIN_1);
    }

    public void PushedCoin2()
    {
        SoundManager.Instance.PlaySE(0);
        PurchaseCoin(P_ID_COIN_2);
    }

    public void PushedCoin3()
    {
        SoundManager.Instance.PlaySE(0);
        PurchaseCoin(P_ID_COIN_3);
    }

    // Ads Free 購入ボタン
    public void PushedAdsFree()
    {
        SoundManager.Instance.PlaySE(0);
        PurchaseCoin(P_ID_ADSFREE);
    }

    // Restore ボタン
    public void PushedRestore()
    {
        SoundManager.Instance.PlaySE(0);
        RestoreAdsFree();
    }

    #region InappPurchase


    // 課金出来るかどうか？
    bool CanMakePayments()
    {
        return false;
    }

    void RequestProductData()
    {
    }

    // 購入ボタンを押したときの処理
    void PurchaseCoin(string sID)
    {
        // Buttons and Close stay locked until purchaseCancelled, purchaseFailed or EndAnimationMsg
        // re-enables them.
        EnableDisableButtons(false);
        btnClose.isEnabled = false;
        lblLoading.gameObject.SetActive(true);
        InAppBilling.PurchaseProduct(sID);
    }

    // ユーザがキャンセルした場合に実行される。
    void purchaseCancelled(string error)
    {
        Debug.Log("purchaseCancelled:" + error);
        // Undoes the lock set by PurchaseCoin so the user can try again or close the dialog.
        // purchaseFailed below does the same.
        EnableDisableButtons(true);
        btnClose.isEnabled = true;
        lblLoading.gameObject.SetActive(false);
    }

    // アップルのストアが実行できない程の致命的なエラー。リスタートの時にもエラー。
    void purchaseFailed(string error)
    {
        Debug.Log("purchaseFailed:" + error);
        EnableDisableButtons(true);
        btnClose.isEnabled = true;
        lblLoading.gameObject.SetActive(false);
    }
    #endregion

    // Adsのリストア処理ボタンを押したら
    private void RestoreAdsFree()
    {
        // This only starts the restore request; this class handles no result event for it.
        InAppBilling.RestoreCompletedTransactions();
    }
}
