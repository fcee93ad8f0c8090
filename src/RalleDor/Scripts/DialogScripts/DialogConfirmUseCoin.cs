/*
 * Asks the player to confirm spending coins by showing the current balance, the cost and the
 * balance afterwards. On confirmation it forwards a call to a method chosen by the caller, using
 * SendMessage.
 */
using System;
using UnityEngine;

public class DialogConfirmUseCoin : MonoBehaviour
{

    public TweenScale tweenFrame;
    public UILabel lblCoinNow;
    public UILabel lblCoinUse;
    public UILabel lblCoinAfter;
    public UILabel lblButtonCancel;
    public UILabel lblButtonOK;
    public UIButton btnOK;

    private bool isShown = false;
    private int iUseCoin;
    private GameObject objCallbackTarget;
    private String sOKMethodName;

    /// <summary>
    /// The labels are rebuilt from DataManager on every enable, so SetUseCoinAndCallback has to run
    /// before the dialog is activated. With a cost of 30 the middle label reads "-30", and OK is
    /// disabled when the balance is too low.
    /// </summary>
    void OnEnable()
    {
        DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
        lblCoinNow.text = dm.NumOfCoinsForLabel();
        lblCoinUse.text = "-" + iUseCoin.ToString();
        lblCoinAfter.text = dm.NumOfDecreasedCoinForLabel(iUseCoin);
        btnOK.isEnabled = dm.IsEnoughCoin(iUseCoin);
        tweenFrame.PlayForward();
    }

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblButtonCancel.text = "キャンセル";
            lblButtonOK.text = "ＯＫ";
        }
        else
        {
            lblButtonCancel.text = "Cancel";
            lblButtonOK.text = "OK";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetUseCoinAndCallback(int iNum, GameObject objTarget, String sOKMethodName)
    {
        this.iUseCoin = iNum;
        this.objCallbackTarget = objTarget;
        this.sOKMethodName = sOKMethodName;
    }

    public void PushedCancelButton()
    {
        SoundManager.Instance.PlaySE(1);
        tweenFrame.PlayReverse();
    }

    public void PushedOKButton()
    {
        SoundManager.Instance.PlaySE(0);
        // OK is disabled first so a second press cannot send the callback twice while the frame
        // shrinks.
        btnOK.isEnabled = false;
        tweenFrame.PlayReverse();
        // The target and method name come from SetUseCoinAndCallback. No coins are deducted in
        // this method.
        objCallbackTarget.SendMessage(sOKMethodName);
    }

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
}
