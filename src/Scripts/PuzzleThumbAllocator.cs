/*
 * Builds the grid of puzzle thumbnail buttons for the set held in DataManager, three per row, and
 * sizes its own container to fit. AllocateThumbs clears old thumbs, takes spacing from the first
 * instantiated prefab, places each thumb, starts its image load, shows its score and stars and
 * sets its lock. It then saves score data, so unlocks made during layout are stored.
 */
using UnityEngine;

public class PuzzleThumbAllocator : MonoBehaviour {
	public UIPanel panelDialogSelectPiece;
	public GameObject prefabButtonThumb;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Keeps the loading label and background sprite, and puts the bottom anchor back at a fixed
    /// offset so the container no longer keeps the last set's height.
    /// </summary>
    public void DestroyAllThumbs()
    {
        foreach (Transform child in transform)
        {
            if (child.name != "LabelLoading2" &&
                child.name != "SpriteBG")
            {
                Destroy(child.gameObject);
            }
        }

        UIWidget widgetContainer = gameObject.GetComponent<UIWidget>();
        widgetContainer.bottomAnchor.absolute = -471;
    }

	// Update is called once per frame
	void Update () {
	}

	public void AllocateThumbs()
	{
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;

		// 念の為、削除処理
        DestroyAllThumbs();

		UIWidget widgetContainer = gameObject.GetComponent<UIWidget>();

		int totalCol = 3;
		int sizeX = 0; int sizeY = 0;
		int halfSizeX = 0; int halfSizeY = 0;
		int intervalX = 0;
		int intervalY = 0;
		int lineNum = 0;
		int colNum = 0;
		int lineNumBefore = 0;
		int anchorX = 0;
		int anchorY = 0;

        int totalVolume = dm.NumOfPuzzleInfo();
		// Gives one row more than the full rows when the count divides evenly, two more otherwise:
		// 6 puzzles give 2 + 1 = 3 rows, 7 give 2 + 2 = 4.
		int totalRows   = totalVolume / totalCol + (totalVolume % totalCol == 0 ? 1 : 2);
		int starsBefore = 0;
		bool lineJustBefore = false;

		for (int i = 0; i < totalVolume; i++) {
            GameObject objThumb = Instantiate(prefabButtonThumb, Vector3.zero, Quaternion.identity) as GameObject;
			objThumb.transform.parent = this.gameObject.transform;
			objThumb.transform.localScale = Vector3.one;
			objThumb.name = i.ToString();
			UIWidget thumbSprite = objThumb.GetComponent<UIWidget>();
			if (i == 0) {
				// 画像の大きさ
				sizeX = thumbSprite.width;
				sizeY = thumbSprite.height;
				halfSizeX = sizeX / 2;
				halfSizeY = sizeY / 2;
				// 隙間
				intervalX = (widgetContainer.width - (sizeX * totalCol)) / (totalCol + 1);
				intervalY = sizeY / 3;

                // コンテナの自動設定
                int containerHeight = intervalY + (totalRows * sizeY) + (totalRows * intervalY);
                widgetContainer.bottomAnchor.absolute = -containerHeight;

                // アンカー
                anchorX = - widgetContainer.width / 2;
				anchorY = containerHeight / 2;
			}
			// colNum マス目番号
			colNum = i % totalCol;
			// lineNum 行番号
			lineNumBefore = lineNum;
			lineNum = i / totalCol;

            PuzzleInfo objPuzzleInfo = dm.GetPuzzleInfo(i);

            // Row 0 is always unlocked. On the first thumb of each later row, lineJustBefore
            // records whether the previous row earned any star and the tally restarts, so row 0's
            // stars decide row 1.
            if (lineNum == 0) {
                dm.UnlockPuzzle(dm.sSetID, objPuzzleInfo.id);
            } else {
                if (lineNum != lineNumBefore) {
                    lineJustBefore = (0 < starsBefore);
                    starsBefore = 0;
                }
            }

			// Centre of the thumb, counted from the container's left edge and top, e.g. col 1 with
			// gap 30 and width 160 sits 30 + 30 + 160 + 80 = 300 from the left.
			Vector3 vecLocalPosition = new Vector3(
				anchorX + intervalX + (colNum * intervalX) + (colNum * sizeX) + (halfSizeX),
				anchorY - intervalY - (lineNum * intervalY) - (lineNum * sizeY) - (halfSizeY),
				0f);
			objThumb.transform.localPosition = vecLocalPosition;

			ButtonThumb thumbScr = objThumb.GetComponent<ButtonThumb>();
			StartCoroutine(thumbScr.LoadPuzzleThumbImage(dm.sSetID, objPuzzleInfo.id, objPuzzleInfo.puzzleFileVersion));

            // 1：1：1のピース表示
            int iScore = dm.ScoreInPuzzle(objPuzzleInfo.setId, objPuzzleInfo.id);
			int numOfStars = dm.NumOfStarsInPuzzle(objPuzzleInfo.setId, objPuzzleInfo.id);
			starsBefore += numOfStars;

            Debug.Log("#" + (i + 1) + " iScore:" + iScore);
            thumbScr.SetNumberScoreStar(i + 1, iScore, numOfStars, panelDialogSelectPiece);

            // ロックの解除表示
            // 前の段に１ピースでも獲得していたらロック解除
            // 保存してある値
            if (lineJustBefore)	dm.UnlockPuzzle(dm.sSetID, objPuzzleInfo.id);

            UIButton button = objThumb.GetComponent<UIButton>();
            bool isOpen = dm.IsOpenInPuzzle(dm.sSetID, objPuzzleInfo.id);
            // Test mode enables every thumb without storing an unlock.
            if (dm.isTestMode)  isOpen = true;

            button.isEnabled = isOpen;

            thumbScr.SetLock(!isOpen);
			thumbScr.SetColIcon(objPuzzleInfo.numOfColumn, 0 == numOfStars);
		}
        dm.SaveScoreData();
	}
}
