/*
 * Represents one puzzle pack row in a list. SetData fills in the pack name, clear count, badge,
 * new mark and folder colour, and stores a click callback. The press, release and drag-out
 * handlers play the scale tween and set flags that decide whether the finished tween reports a
 * click.
 */
using UnityEngine;


public class ListItem : MonoBehaviour
{
    public UILabel lblPackName;
    public UILabel lblClears;
    public GameObject objBadge;
	public TweenScale tweenScale;
	public GameObject objNew;
	public UISprite spriteFolder;

	private int iListIndex;
	private string sSetID = string.Empty;
	private DataManager dm;
	private bool isClicked = false;
	private bool isReverse = false;
	private MonoBehaviour objCallBackTarget;
	private string sCallBackMethod;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    // パックリストパネルから呼び出される
    public void SetData(PuzzleSetInfo objSetInfo, int iListIndex, MonoBehaviour objOnClickCallBackTarget, string sOnClickCallBackMethodName)
    {
		Debug.Log ("SetData:" + objSetInfo.id);
		dm = SingletonMonoBehaviour<DataManager>.Instance;
		this.iListIndex = iListIndex;
		sSetID = objSetInfo.id;
		lblPackName.text = objSetInfo.packName;
		int iClears = dm.NumOfClear (objSetInfo.id);
		// Each puzzle counts four times, so 10 puzzles give a total of 40, and the badge appears
		// only when all 40 are cleared.
		int iTotal  = objSetInfo.numOfPuzzles * 4;
		lblClears.text = iClears.ToString () + "/" + iTotal.ToString ();
		objBadge.SetActive (iClears == iTotal);
		objNew.SetActive (dm.IsShowNewmark (sSetID));
		switch (dm.iBGNumber) {
		case 1:
            spriteFolder.color = new Color(0.2627451f, 0.64705884f, 0.6156863f);// 青緑
			break;
		case 2:
            spriteFolder.color = new Color(1.0f, 0.47843137f, 0.81960785f);// ピンク
			break;
		case 3:
            spriteFolder.color = new Color(0.43137255f, 0.3019608f, 0.9372549f);// 紫
			break;
		case 4:
            spriteFolder.color = new Color(0.83137256f, 0.54509807f, 0.23921569f);// オレンジ
			break;
		// Background numbers other than 1 to 4 leave the folder colour unchanged.
		default:

			break;
		}
		objCallBackTarget = objOnClickCallBackTarget;
		sCallBackMethod = sOnClickCallBackMethodName;
    }

    public void OnFinishTweenAnimation()
    {
		// The callback fires only when the reverse tween finishes after OnClick. A drag-out clears
		// isClicked, and a press resets both flags, so the end of the forward tween never triggers
		// it. dm is set in SetData, so SetData must run before any click.
		if (!isClicked) {
			return;
		}
		if (isReverse) {
			objCallBackTarget.SendMessage (sCallBackMethod, iListIndex);
			objNew.SetActive (dm.IsShowNewmark (sSetID));
		}
    }

	public void OnClick(){
		isClicked = true;
	}

	public void PressButton ()
	{
		tweenScale.gameObject.SetActive (true);
		tweenScale.PlayForward ();
		isClicked = false;
		isReverse = false;
    }

	public void ReleaseButton ()
	{
		tweenScale.PlayReverse ();
		isReverse = true;
	}

	public void DragOutButton ()
	{
		tweenScale.PlayReverse ();
		isClicked = false;
		isReverse = true;
	}


}
