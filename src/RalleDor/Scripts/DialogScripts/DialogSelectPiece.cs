/*
 * Shows the scores and stars for the current puzzle and lets the player pick a column count from 3
 * to 6. The choice is stored in DataManager before the Game scene loads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class DialogSelectPiece : MonoBehaviour
{
    public UISprite[] spriteStar;
    public UILabel[] lblScore;
    public bool forGameEnd;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetScoreAndStar()
    {
        DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
        int[] iScores = dm.GetScores(dm.sSetID, dm.sPuzzleID);

        // The labels are filled only when DataManager returns one score per label; on a mismatch
        // they keep their old text. spriteStar is indexed alongside the labels, so it needs at
        // least as many entries. The "#,#" format prints 12345 as "12,345" and a zero score as an
        // empty string.
        if (iScores.Length == lblScore.Length)
        {
            for (int i = 0; i < lblScore.Length; i++)
            {
                lblScore[i].text = iScores[i].ToString("#,#");
                spriteStar[i].gameObject.SetActive((0 < iScores[i]));
            }
        }
    }

    // ダイアログの外をクリック
    public void PushOutside()
    {
        SoundManager.Instance.PlaySE(1);
        gameObject.SetActive(false);
        // ゲームが完成したとき、自動的（？）に呼ばれる外をクリックの場合は、もう１つ前の画面に戻す
        if (forGameEnd)
        {
            //　ゲーム終了直後の数字にしているので、マイナスする。鬼のような暫定対応
            DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
            dm.iPuzzleNumber--;
            // Example: if the number is 6 after the finished game, it becomes 5 and the info at
            // index 4 is loaded. A null info leaves the current puzzle fields unchanged.
            int iCurrentPuzzleIndex = dm.iPuzzleNumber - 1;
            PuzzleInfo objPuzzleInfo = dm.GetPuzzleInfo(iCurrentPuzzleIndex);
            if (objPuzzleInfo != null)
            {
                dm.sPuzzleID = objPuzzleInfo.id;
                dm.iPuzzleImageVersion = objPuzzleInfo.puzzleFileVersion;
                dm.iPuzzleCol = objPuzzleInfo.numOfColumn;
                dm.sLockPieces = objPuzzleInfo.lockPieceNumbers;
            }
        }
    }

    public void PushCol3()
    {
        GoGame(3);
    }

    public void PushCol4()
    {
        GoGame(4);
    }

    public void PushCol5()
    {
        GoGame(5);
    }

    public void PushCol6()
    {
        GoGame(6);
    }

    void GoGame(int iCol)
    {
        SoundManager.Instance.PlaySE(0);
        DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
        dm.iPuzzleCol = iCol;
        dm.gmstate = DataManager.GameState.LOADING;
        Application.LoadLevel("Game");
    }
}
