/*
 * Shows a localized notice asking the player to allow notifications, with a single button that
 * only closes the dialog.
 */
using UnityEngine;

public class DialogMessageForAlert : MonoBehaviour
{

    public TweenScale tweenFrame;
    public UILabel lblMessage;
    public UILabel lblButtonCaption;

    private bool isShown;

    void OnEnable()
    {
        tweenFrame.PlayForward();
    }

    // Use this for initialization
    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblMessage.text = "パズルの追加など、お知らせを受け取りたい場合は、通知の設定を許可してください。";
            lblButtonCaption.text = "キャンセル";
        }
        else
        {
            lblMessage.text = "If you want to receive a notification of updating information, please allow notification settings.";
            lblButtonCaption.text = "Cancel";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PushedCloseButton()
    {
        // Closing only reverses the frame tween; EndAnimationScalingFrame deactivates the
        // GameObject later.
        tweenFrame.PlayReverse();
        SoundManager.Instance.PlaySE(1);
    }

    /// <summary>
    /// This is the same open/close toggle as in the other dialogs: the second call after activation
    /// hides the object.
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
}
