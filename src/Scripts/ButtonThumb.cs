/*
 * Drives one thumbnail button on the puzzle selection screen. SetNumberScoreStar fills its number,
 * score and stars, and it also stores the puzzle number and the piece-count dialog that OnClick
 * later uses, so it must run before any tap. The image comes from the local cache when a file
 * exists there; otherwise it is downloaded and written to that cache. A tap records the puzzle in
 * the shared DataManager, then opens the dialog or loads the Game scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;

// パズル選択画面のサムネイルボタン
public class ButtonThumb : MonoBehaviour {
	public UITexture textureThumb;
	public UILabel lblNumber;
	public UILabel lblScore;
	public UISprite[] spriteStar;
	public GameObject objLock;
	public UILabel lblColIcon;

	private int iNumber;
	private UIPanel panelDialogSelectPiece;

	// サムネイル画像の読み込み（キャッシュがなければ取得して保存）
	public IEnumerator LoadPuzzleThumbImage(string sSetID, string sPuzzleID, int iFileVersion)
	{
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		string sFilePath = dm.PuzzleThumbDataPathLocal(sSetID, sPuzzleID, iFileVersion);
		Texture2D tx = new Texture2D(0, 0, TextureFormat.RGB24, false);
		// When the cached file exists, it is used and nothing is downloaded.
		if (File.Exists(sFilePath)) {
			tx.LoadImage(File.ReadAllBytes(sFilePath));
			textureThumb.mainTexture = tx;
		} else {
			string sURL = dm.PuzzleThumbDataPathWWW(sSetID, sPuzzleID, iFileVersion);
			WWW www = new WWW(sURL);
			yield return www;
			if( www.error == null ){
				byte[] byteImg = www.bytes;
				// The cache file is written only after a download with no error, so a failed fetch
				// leaves no file to be picked up next time.
				File.WriteAllBytes(sFilePath, byteImg);
				tx.LoadImage(byteImg);
				textureThumb.mainTexture = tx;
			}else{
				Debug.Log(www.error);
				// On failure the unused texture is destroyed, and the button keeps whatever
				// texture it already had.
				Destroy(tx);
			}
			www.Dispose();
		}
	}

	public void SetNumberScoreStar(int iNumber, int iScore, int numOfStars, UIPanel panelDialogSelectPiece)
	{
		this.iNumber = iNumber;
		this.panelDialogSelectPiece = panelDialogSelectPiece;

		lblNumber.text = iNumber.ToString();
		// Grouped with separators, e.g. 1234 shows as "1,234" under a culture that uses commas.
		lblScore.text = iScore.ToString("#,0");
		for (int i = 0; i < spriteStar.Length; i++) {
			// Each star whose index is below numOfStars is shown: 2 with three sprites shows the
			// first two and hides the third.
			spriteStar[i].gameObject.SetActive(i < numOfStars);
		}
	}

	public void SetLock(bool isLock)
	{
		objLock.SetActive(isLock);
	}

	public void SetColIcon(int iCol, bool isShow)
	{
		lblColIcon.text = iCol.ToString() + "x" + iCol.ToString();
		lblColIcon.gameObject.SetActive(isShow);
	}

	// タップされたらそのパズルへ（スコアがあればピース数選択ダイアログ）
	void OnClick()
	{
		SoundManager.Instance.PlaySE(0);
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;

		dm.iPuzzleNumber = iNumber;
		// Puzzle numbers start at 1 and the info list at 0. If no info comes back, the DataManager
		// keeps its earlier puzzle ID, version, columns and locks.
		PuzzleInfo pi = dm.GetPuzzleInfo(iNumber - 1);
		if ( pi != null ) {
			dm.sPuzzleID = pi.id;
			dm.iPuzzleImageVersion = pi.puzzleFileVersion;
			dm.iPuzzleCol = pi.numOfColumn;
			dm.sLockPieces = pi.lockPieceNumbers;
		}

		int iStars = dm.NumOfStarsInPuzzle(dm.sSetID, dm.sPuzzleID);

		// Has a score already
		if ( 0 < iStars )
		{
			// A puzzle with at least one star opens the piece-count dialog instead of starting,
			// and all ads are hidden while it shows. A puzzle with none goes straight to the Game
			// scene in the LOADING state.
			panelDialogSelectPiece.gameObject.SetActive(true);
			DialogSelectPiece d = panelDialogSelectPiece.GetComponent<DialogSelectPiece>();
			d.SetScoreAndStar();
			dm.HideAdAll();
		} else {
			dm.gmstate = DataManager.GameState.LOADING;
			Application.LoadLevel("Game");
		}
	}
}
