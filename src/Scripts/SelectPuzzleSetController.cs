/*
 * Drives the puzzle selection screen, which cross-fades between a list of puzzle sets and a grid
 * of one set's puzzles. Awake asks DataManager to load the set index, and Update keeps calling
 * InitializeListItem until sets are available, building the list once. Choosing a set loads its
 * puzzle info, whose callbacks lay out thumbs and hide the loading indicator; the tweens fade, and
 * EndAnimationChangeContainer flips dm.gmstate between SETSELECT and PUZZLESELECT. Sort and filter
 * choices are saved in DataManager and applied by reloading the scene, while scroll positions pass
 * through DataManager so rebuilt lists can restore them.
 */
using UnityEngine;
using System.Collections;

public class SelectPuzzleSetController : MonoBehaviour {
	public UIWidget containerSet;
	public UIWidget containerPuz;
	public GameObject objNGUIButtonIconHome;
	public GameObject objNGUIButtonIconBack;
	public UILabel lblTotalScore;
	public UIWidget widgetNGUIDetailBG;
	public UILabel lblNGUIDetailPackName;
	public UIPanel panelDialogCoinPurchase;
	public UILabel lblCoin;
	public GameObject prefabListItem;
	public UIScrollView scrollViewPuzzleSetList;
	public UIWidget widgetNGUIScrollItemDummy;
	public UIWidget widgetNGUIScrollItemDummyBottom;
	public PuzzleThumbAllocator objPuzzleThumbAllocator;
	public GameObject objLoading;
	public GameObject objLoading2;
	public UIButton btnOrderOld;
	public UIButton btnOrderNew;
	public UIButton btnFilterPlay;
	public UIButton btnFilterHideComp;
	public UIWidget widgetNGUIPuzzleThumbsBG;
	public TweenAlpha tweenAlphaSetList;
	public TweenAlpha tweenAlphaDetail;
    public SpriteRenderer bgphoto;

    private readonly int CONTAINER_MOVE_SPEED = 5000;

	private DataManager dm;
	/// <summary>
	/// Set once the set list is built; Update polls InitializeListItem while this is false.
	/// </summary>
	private bool isEndLoadIndexFile = false;
	private readonly int LIST_ITEM_Y = 7;
	private readonly int LIST_INTERVAL_Y = 230;
	private int containerWidth;
	private int iMoveContainerSpeed;
	/// <summary>
	/// True from a button press until the fade ends, blocking list taps and sort or filter changes
	/// during the transition.
	/// </summary>
	private bool isMovingContainer;
	private UIScrollView scrollViewPuzzleList;
	private UIScrollBar scrollBarPuzzleList;
	private UIScrollBar scrollBarPuzzleSetList;
	/// <summary>
	/// Set when the scene opens straight into the grid; the tweens are then configured the other
	/// way round, so every later play call uses the opposite direction.
	/// </summary>
	private bool isBackFromPuzzle = false;

	public void Awake () 
	{
        dm = SingletonMonoBehaviour<DataManager>.Instance;
		dm.CallConnectIndexFile();

	}

	// Use this for initialization
	void Start () {
        // The WaitForSeconds delays below run on scaled time and would not finish at a time scale
        // of zero.
        Time.timeScale = 1;
		objLoading.SetActive(true);
		objLoading2.SetActive(true);

		lblTotalScore.text = dm.TotalScore().ToString("#,0");

		scrollViewPuzzleList = containerPuz.transform.GetComponentInChildren<UIScrollView>();
		scrollBarPuzzleList = containerPuz.transform.GetComponentInChildren<UIScrollBar>();
		scrollBarPuzzleSetList = containerSet.transform.GetComponentInChildren<UIScrollBar>();

		ChangeButtonHomeAndBack();
		ChangeButtonOrderAndFilter();

		// Reopens the last chosen set with the grid visible; from and to are swapped so
		// PlayForward brings the set list back.
		if (DataManager.GameState.PUZZLESELECT == dm.gmstate) {
            var objSetInfo = dm.GetPuzzleSetInfo(dm.iLastListIndex);
            SetDetailData(objSetInfo);
			containerPuz.alpha = 1f;
			containerSet.alpha = 0f;
			tweenAlphaSetList.from = 0f;
			tweenAlphaSetList.to = 1f;
			tweenAlphaDetail.from = 1f;
			tweenAlphaDetail.to = 0f;
            isBackFromPuzzle = true;
		} else {
			containerPuz.alpha = 0f;
			containerSet.alpha = 1f;
			tweenAlphaSetList.from = 1f;
			tweenAlphaSetList.to = 0f;
			tweenAlphaDetail.from = 0f;
			tweenAlphaDetail.to = 1f;
		}

		// May return without building if the index isn't loaded yet; Update retries.
		InitializeListItem();
		DrawNumCoin();

        bgphoto.sprite = dm.GetBGSprite();
        dm.ShowAdsSelect();

        MetapsAnalyticsScript.Offerwall.ConfirmRewards();
	}
		
	// Update is called once per frame
	void Update () {
		if (!isEndLoadIndexFile)	InitializeListItem();
	}

	// アニメーション終了から呼ばれる
	public void EndAnimationChangeContainer()
	{
		// Only transitions started by PushedButtonHome or PushedListItem change the state.
		if (!isMovingContainer) return;
		Debug.Log("------------EndAnimationChangeContainer");
		if (dm.gmstate == DataManager.GameState.SETSELECT) {
			dm.gmstate = DataManager.GameState.PUZZLESELECT;
			ChangeButtonHomeAndBack();
			ChangeButtonOrderAndFilter();
		} else {
			dm.gmstate = DataManager.GameState.SETSELECT;
			ChangeButtonHomeAndBack();
			ChangeButtonOrderAndFilter();
			// 戻った時は、先頭にリセットする。
			scrollViewPuzzleList.ResetPosition();
			// Zeroing the stored amount keeps ChangePuzzleScrollPosition from reapplying the old
			// offset to the next set.
			dm.fScrollAmountOfPuzzleList = 0f;
		}
		isMovingContainer = false;
	}

    void OnDisable()
    {
        Debug.Log("************OnDisable");
        // Stores both scroll bar values in DataManager before the scene goes away, so the rebuilt
        // lists can restore them.
        dm.fScrollAmountOfPuzzleList = scrollBarPuzzleList.value;
        dm.fScrollAmountOfPuzzleSetList = scrollBarPuzzleSetList.value;
    }

	private void ChangeButtonHomeAndBack()
	{
		if (DataManager.GameState.SETSELECT == dm.gmstate) {
			objNGUIButtonIconHome.SetActive(true);
			objNGUIButtonIconBack.SetActive(false);
		} else {
			objNGUIButtonIconHome.SetActive(false);
			objNGUIButtonIconBack.SetActive(true);
		}
	}

	private void ChangeButtonOrderAndFilter()
	{
		if (DataManager.GameState.SETSELECT == dm.gmstate) {
			// The button for the order already in use is disabled, leaving only the other one
			// pressable.
			if (0 == dm.iSortOrder) {
				btnOrderOld.isEnabled = false;
				btnOrderNew.isEnabled = true;
			} else {
				btnOrderOld.isEnabled = true;
				btnOrderNew.isEnabled = false;
			}

            ChangeButtonLabel("ORDER OLD", btnOrderOld);
            ChangeButtonLabel("ORDER NEW", btnOrderNew);

			// iFilterPlay 0, 1 and any other value map to three text keys looked up through
			// dm.LocalStr.
			if (0 == dm.iFilterPlay) {
                ChangeButtonLabel("FILTER ALL", btnFilterPlay);
            } else if (1 == dm.iFilterPlay) {
                ChangeButtonLabel("FILTER PLAY", btnFilterPlay);
			} else {
                ChangeButtonLabel("FILTER NOPLAY", btnFilterPlay);
            }

			if (0 == dm.iFilterComp) {
                ChangeButtonLabel("FILTER HIDE COMP", btnFilterHideComp);
			} else {
                ChangeButtonLabel("FILTER SHOW COMP", btnFilterHideComp);
			}
		} else {
			// 正解集を表示中は見せない

		}
	}

	private void ChangeButtonLabel(string sLabelLocalKey, UIButton btn)
	{
		UILabel lblButton = btn.GetComponentInChildren<UILabel>();
		lblButton.text = dm.LocalStr(sLabelLocalKey);
	}

	private void InitializeListItem()
	{
		// Runs at most once per scene, and only after at least one set is loaded and the state is
		// one of the two selection screens.
		if (isEndLoadIndexFile)	return;
		if (0 == dm.NumOfPuzzleSet())	return;
		if (dm.gmstate != DataManager.GameState.SETSELECT && dm.gmstate != DataManager.GameState.PUZZLESELECT)	return;

		isEndLoadIndexFile = true;

		int iCnt = 0;
		// Order 0 lists sets by ascending index, any other value descending; iCnt counts only the
		// items actually shown.
		if (dm.iSortOrder == 0) {
			for (int i = 0; i < dm.NumOfPuzzleSet(); i++) {
				InstantListItem(i, ref iCnt);
			}
		} else {
			for (int i = dm.NumOfPuzzleSet() - 1; 0 <= i; i--) {
				InstantListItem(i, ref iCnt);
			}
		}

		UIGrid uiGrid = scrollViewPuzzleSetList.transform.GetComponentInChildren<UIGrid>();
		// 一番下
		uiGrid.AddChild(widgetNGUIScrollItemDummyBottom.transform);
		GameObject objBottomDummy = Instantiate(widgetNGUIScrollItemDummyBottom.gameObject) as GameObject;
		uiGrid.AddChild(objBottomDummy.transform);
		objBottomDummy.transform.localScale = Vector3.one;

		// Reposition lays out the grid before ResetPosition measures it; the coroutine then
		// reapplies the saved scroll amount a moment later.
		uiGrid.Reposition();
		scrollViewPuzzleSetList.ResetPosition();
        // 万が一、タイミング悪く位置変更ができないことを考慮し、2回実施のイメージ
        StartCoroutine(ChangePuzzleSetScrollPosition(0.01f));
		objLoading.SetActive(false);
	}

    private void InstantListItem(int indexSetInfo, ref int iCnt)
    {
        PuzzleSetInfo objSetInfo = dm.GetPuzzleSetInfo(indexSetInfo);
        Debug.Log("objSetInfo.id:" + objSetInfo.id);
        int numOfPuzzlesCleared = dm.NumOfClear(objSetInfo.id);
        // Compared with the clear count, so each puzzle counts as four pieces: 5 puzzles need 20
        // clears to be complete.
        int numOfPuzzles = objSetInfo.numOfPuzzles * 4;

        // iFilterPlay 1 shows only sets with a clear, 2 only sets with none, and 0 shows all.
        if (1 == dm.iFilterPlay)
        {
            // 未クリアのセットは表示しない
            if (0 == numOfPuzzlesCleared) return;
        }
        else if (2 == dm.iFilterPlay)
        {
            // 一枚でもクリアがあれば表示しない
            if (0 < numOfPuzzlesCleared) return;
        }
        if (0 == dm.iFilterComp)
        {
            // 表示するので処理不要
        }
        else if (1 == dm.iFilterComp)
        {
            // セットすべてクリアなら表示しない
            if (numOfPuzzlesCleared == numOfPuzzles) return;
        }

        UIGrid uiGrid = scrollViewPuzzleSetList.transform.GetComponentInChildren<UIGrid>();
        GameObject objItem = Instantiate(prefabListItem, Vector3.zero, Quaternion.identity) as GameObject;

        UIWidget widgetAreaItem = objItem.GetComponent<UIWidget>();
        // Two columns: even counts fill the left half (14 in from the left, 18 short of the
        // middle), odd counts the right half (4 past the middle, 26 in from the right). Using iCnt
        // rather than the set index keeps the alternation when filters skip sets.
        if (iCnt % 2 == 0)
        {
            widgetAreaItem.leftAnchor.target = scrollViewPuzzleSetList.transform;
            widgetAreaItem.leftAnchor.absolute = 14;
            widgetAreaItem.rightAnchor.target = scrollViewPuzzleSetList.transform;
            widgetAreaItem.rightAnchor.relative = 0.5f;
            widgetAreaItem.rightAnchor.absolute = -18;
        }
        else
        {
            widgetAreaItem.leftAnchor.target = scrollViewPuzzleSetList.transform;
            widgetAreaItem.leftAnchor.relative = 0.5f;
            widgetAreaItem.leftAnchor.absolute = 4;
            widgetAreaItem.rightAnchor.target = scrollViewPuzzleSetList.transform;
            widgetAreaItem.rightAnchor.absolute = -26;
        }
        uiGrid.AddChild(objItem.transform);
        objItem.transform.localScale = Vector3.one;
        ListItem itemScript = objItem.GetComponent<ListItem>();
        if (itemScript != null)
        {
            // Passes the set index, not the list position, so PushedListItem gets a value usable
            // with GetPuzzleSetInfo even in descending order.
            itemScript.SetData(objSetInfo, indexSetInfo, this, "PushedListItem");
        }
        iCnt++;
    }

    public void SetDetailData(PuzzleSetInfo info)
	{
        // Set before the load, since AllocateThumbs reads the set id from DataManager.
        dm.sSetID = info.id;
        dm.iPuzzleFileVersion = info.puzzleInfoFileVersion;
		// AllocateThumbs builds the grid and EndLoadingDetailData hides the loading indicator and
		// restores the scroll.
		dm.CallConnectPuzzleInfoFile(objPuzzleThumbAllocator.AllocateThumbs, EndLoadingDetailData);

		lblNGUIDetailPackName.text = info.packName;
	}

	private void EndLoadingDetailData()
	{
		Debug.Log("EndLoadingDetailData");
		objLoading2.SetActive(false);
        StartCoroutine(ChangePuzzleScrollPosition(0.01f));
	}

    IEnumerator ChangePuzzleScrollPosition(float waitTime)
    {
        // true:(ScrollViewの配置, スクロールバーによる自動時フェードアウトあり)
        yield return new WaitForSeconds(waitTime);
        scrollViewPuzzleList.ResetPosition();
        // スクロールバーが表示されているか
        if (0f < scrollBarPuzzleList.alpha)
        {
            // スクロール不要なら、12ピース以下
            Debug.Log("fScrollAmountOfPuzzleList:" + dm.fScrollAmountOfPuzzleList);
            // Applied to both view and bar so they stay in step; with a hidden bar the grid keeps
            // its reset position.
            scrollViewPuzzleList.SetDragAmount(0f, dm.fScrollAmountOfPuzzleList, true);
            scrollBarPuzzleList.value = dm.fScrollAmountOfPuzzleList;
        }
    }

    IEnumerator ChangePuzzleSetScrollPosition(float waitTime)
    {
        // true:(ScrollViewの配置, スクロールバーによる自動時フェードアウトあり)
        yield return new WaitForSeconds(waitTime);
        Debug.Log("fScrollAmountOfPuzzleSetList:" + dm.fScrollAmountOfPuzzleSetList);
        scrollViewPuzzleSetList.SetDragAmount(0f, dm.fScrollAmountOfPuzzleSetList, true);
    }

    public void DrawNumCoin()
	{
        lblCoin.text = dm.NumOfCoinsForLabel();
	}

	// 戻るボタン
	public void PushedButtonHome()
	{
        SoundManager.Instance.PlaySE(1);
		// From the set list Home goes to the title scene; from the grid it starts the fade back,
		// which EndAnimationChangeContainer completes.
		if (dm.gmstate == DataManager.GameState.SETSELECT) {
			dm.gmstate = DataManager.GameState.TITLE;
			Application.LoadLevel("TitleForAndroid");
		} else {
			isMovingContainer = true;
            // Direction follows how Start configured the tweens; the set list is built here if it
            // is still missing.
            if (isBackFromPuzzle)
            {
                tweenAlphaSetList.PlayForward();
                tweenAlphaDetail.PlayForward();
                InitializeListItem();
            } else
            {
                tweenAlphaSetList.PlayReverse();
                tweenAlphaDetail.PlayReverse();
            }

		}
	}

    // ListItem
    public void PushedListItem(int iListIndex)
    {
        // Ignores taps while a fade is running.
        if (isMovingContainer) return;

        SoundManager.Instance.PlaySE(0);
        Debug.Log("PushedListItem:" + iListIndex);

		objLoading2.SetActive(true);
        // Old thumbs go before the new set's info load, whose AllocateThumbs callback fills the
        // grid.
        objPuzzleThumbAllocator.DestroyAllThumbs();

        var objSetInfo = dm.GetPuzzleSetInfo(iListIndex);

        SetDetailData(objSetInfo);
        // Remembered so Start can reopen this set when the scene loads in PUZZLESELECT.
        dm.iLastListIndex = iListIndex;

        isMovingContainer = true;

        if (isBackFromPuzzle)
        {
            tweenAlphaSetList.PlayReverse();
            tweenAlphaDetail.PlayReverse();
        } else
        {
            tweenAlphaSetList.PlayForward();
            tweenAlphaDetail.PlayForward();
        }

        // 既読データの処理
        dm.AddViewedSetID(objSetInfo.id);
    }

	public void PushedCoinPurchaseButton()
	{
        SoundManager.Instance.PlaySE(0);
        dm.ShowMetapsOfferBoard();
	}

	public void PushedLeaderBoard()
	{
		SoundManager.Instance.PlaySE(0);
		Social.ShowLeaderboardUI();
	}

	public void PushedSortOld()
	{
		if (isMovingContainer) return;
        SoundManager.Instance.PlaySE(2);
		// Sort and filter changes are saved and applied by reloading the scene, which rebuilds the
		// list.
		dm.iSortOrder = 0;
        dm.SaveData();
		dm.fScrollAmountOfPuzzleSetList = 0f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void PushedSortNew()
	{
		if (isMovingContainer) return;
        SoundManager.Instance.PlaySE(2);
        dm.iSortOrder = 1;
        dm.SaveData();
		dm.fScrollAmountOfPuzzleSetList = 0f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void PushedFilterPlay()
	{
		if (isMovingContainer) return;
        SoundManager.Instance.PlaySE(2);
        // Cycles 0 to 1 to 2 and back: all sets, played only, unplayed only.
        dm.iFilterPlay = (dm.iFilterPlay + 1) % 3;
        dm.SaveData();
		dm.fScrollAmountOfPuzzleSetList = 0f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void PushedFilterHideComp()
	{
		if (isMovingContainer) return;
        SoundManager.Instance.PlaySE(2);
        // Toggles between 0 and 1; unlike the other handlers it leaves the saved set-list scroll
        // amount as it is.
        dm.iFilterComp = (0 == dm.iFilterComp) ? 1 : 0;
        dm.SaveData();
		Application.LoadLevel(Application.loadedLevel);
	}
}
