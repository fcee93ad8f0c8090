/*
 * Shows the daily login bonus: the coins for the current day, the login day count and the coin
 * amount for the next day. Closing records the bonus with DataManager, adds the coins and asks the
 * title controller to redraw its coin count.
 */
using UnityEngine;

public class DialogMessageForLoginBonus : MonoBehaviour
{

    public GameObject objTitleController;
    public TweenScale tweenFrame;
    public UILabel lblTitle;
    public UILabel lblWon;
    public UILabel lblNumCoin;
    public UILabel lblDay;
    public UILabel lblNext;
    public UILabel lblNumCoinNext;
    public UILabel lblButtonCaption;

    private bool isShown;
    private bool isClosing;
    private int iNumCoin;

    void OnEnable()
    {
        tweenFrame.PlayForward();
    }

    // Use this for initialization
    void Start()
    {
        DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
        // The amount read with argument 0 is the one granted on close, while the amount for
        // argument 1 is only displayed. Both are read once, in Start.
        iNumCoin = dm.NumOfBonusCoin(0);
        int iNumNext = dm.NumOfBonusCoin(1);
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblTitle.text = "毎日　ボーナス！";
            lblWon.text = "ご褒美";
            lblNumCoin.text = iNumCoin.ToString();
            lblDay.text = dm.iLoginCounter.ToString() + "日目";
            lblNext.text = "次の日";
            lblNumCoinNext.text = iNumNext.ToString();
            lblButtonCaption.text = "閉じる";
        }
        else
        {
            lblTitle.text = "Daily Bonus!";
            lblWon.text = "You won";
            lblNumCoin.text = iNumCoin.ToString();
            lblDay.text = "Day " + dm.iLoginCounter.ToString();
            lblNext.text = "next day";
            lblNumCoinNext.text = iNumNext.ToString();
            lblButtonCaption.text = "Close";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PushedCloseButton()
    {
        // isClosing makes the grant happen at most once per instance, even if the button is
        // pressed again while the frame is shrinking.
        if (isClosing) return;
        isClosing = true;
        // The bonus is marked as received even when the amount is zero. The coins and the redraw
        // message follow only for a positive amount.
        SingletonMonoBehaviour<DataManager>.Instance.GotLoginBonus();
        if (0 < iNumCoin)
        {
            SingletonMonoBehaviour<DataManager>.Instance.IncreaseCoin(iNumCoin);
            objTitleController.SendMessage("DrawNumCoin");
        }
        SoundManager.Instance.PlaySE(1);
        tweenFrame.PlayReverse();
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
