/*
 * Shows a help panel with three localized instruction lines and a close caption, and scales it in
 * when enabled.
 */
using UnityEngine;

public class DialogForHelp : MonoBehaviour {

    public TweenScale tweenFrame;
    public UILabel lblMessage1;
    public UILabel lblMessage2;
    public UILabel lblMessage3;
    public UILabel lblButtonCaption;

    private bool isShown;

    void OnEnable() {
        tweenFrame.PlayForward();
    }

	// Use this for initialization
	void Start () {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            lblMessage1.text = "1.ドラッグで移動して";
            lblMessage2.text = "2.ドロップで入替";
            lblMessage3.text = "3.タップで回転";
            lblButtonCaption.text = "閉じる";
        }
        else
        {
            lblMessage1.text = "1.Drag a piece to move";
            lblMessage2.text = "2.Drop over another piece to swap them";
            lblMessage3.text = "3.Tap to rotate a piece";
            lblButtonCaption.text = "Close";
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PushedCloseButton()
    {
        tweenFrame.PlayReverse();
        SoundManager.Instance.PlaySE(1);
    }

    /// <summary>
    /// Each call flips isShown. The first call marks the panel open and the next deactivates the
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
    /// Tapping outside the panel closes it the same way as the Close button.
    /// </summary>
    public void PushOutside()
    {
        SoundManager.Instance.PlaySE(1);
        tweenFrame.PlayReverse();
    }
    
}
