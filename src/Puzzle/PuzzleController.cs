/*
 * Runs one puzzle session as a state machine on dm.gmstate. LOADING lasts until the image loads
 * and pieces exist, READY until tap-to-start, and SHUFFLE while pieces tween to permuted slots.
 * PLAYING runs the timer and a per-frame completion check, and GAMEEND shows the score. Start
 * reads grid size and lock numbers from DataManager, sizes the board and starts the image
 * coroutine, whose callback builds the pieces. Pieces call back through CheckSwapTargetPosition,
 * NotifiedShuffleEndFromPiece and OnOffDraggingPieceAll, and through three static flags that
 * Update polls to restore dragging.
 */
using UnityEngine;
using System.Collections;

public class PuzzleController : MonoBehaviour {

	public GameObject prefabPiece;
	
	public GameObject objNGUIContPuzzleBase;
	public GameObject objNGUIMiniImage;
	public GameObject objNGUIButtonTapStart;
	public GameObject objLoading;
	public UILabel lblError;
	public UILabel lblNGUIElapsedTimeCapt;
	public UILabel lblNGUIElapsedTime;
	public UILabel lblTapToStart;
	public UITexture textureHint1MiniImage;
	public UITexture textureHint2MiniImage;
	public UILabel lblStampName;
	public UILabel lblNumber;
	public UILabel lblCol;
	public UIButton btnNGUIHint1;
	public UIButton btnNGUIHint2;
	public UILabel lblNGUIHint1Capt;
	public UILabel lblNGUIHint2Capt;
	public UIProgressBar progressBarHint2;
	
	public GameObject objNGUIContainerGameEnd;
	
	public GameObject panelNGUIPause;
	public GameObject panelNGUIDialogSelectPiece;
	
	public UIPanel panelNGUIDialogConfirm;
	public UIPanel panelNGUIDialogHelp;
	
	public SpriteRenderer bgphoto;
	
	/// <summary>
	/// Piece GameObjects indexed by zero-based piece number, matching each Piece's name.
	/// </summary>
	private ArrayList listPiece = new ArrayList();
	/// <summary>
	/// Keys are one-based piece numbers as strings; the values are not read.
	/// </summary>
	private Hashtable tblLockPieceNumber = new Hashtable();
	
	/// <summary>
	/// Static flags shared with Piece: a piece is held down, dragging is disabled for all pieces,
	/// or some tween is running.
	/// </summary>
	public static bool isPiecePressed = false;
	public static bool isPieceDragLocked = false;
	public static bool isPieceMoving = false;
	

	/// <summary>
	/// Pieces per side, grid blocks across the board, and frame blocks on each edge.
	/// </summary>
	private int iPieceCol;
	private int iBlockCol;
	private int iFrameBlocks;
	
	private int iPuzzleBaseWidth;
	private int iPieceWidthHalf;
	/// <summary>
	/// Shuffle moves still waiting to finish.
	/// </summary>
	private int iShufflePieceCount;
	
	private float fStartTime;
	
	private int iClearSec;

	private float fHint2StartTime;
	private bool isHint2Use;
	
	private int iRewardCoin;
	
	private UITexture txCompImg;
	
	DataManager dm = null;
	DataManager.GameState gsPauseTmp;
	
	// Use this for initialization
	void Start () {
		// Time.timeScale persists across scene loads, and PushedPause sets it to 0.
		Time.timeScale = 1.0f;
		
		dm = SingletonMonoBehaviour<DataManager>.Instance;
		dm.gmstate = DataManager.GameState.LOADING;

		// 게임 시작 횟수 갱신
		dm.iPlayCount ++;
		dm.SaveData();
		
		iPieceCol = dm.iPuzzleCol;
		
		// 잠금조각과 Idx의 정보 Dictionary에 등록(1~)
		string sLockIdxes = dm.LockPieceNumbers( dm.sLockPieces, dm.iPuzzleCol );
		if ( 0 < sLockIdxes.Length ) {
			// e.g. "1:5" gives keys "1" and "5". Hashtable.Add throws on a duplicate number.
			string[] sarray = sLockIdxes.Split(':');
			for ( int i=0; i<sarray.Length; i++) {
				Debug.Log("sLockIdx:"+sarray[i]);
				tblLockPieceNumber.Add(sarray[i], "1");
			}
			Debug.Log("tblLockPieceNumber Count:" + tblLockPieceNumber.Count.ToString());
		}
		
		lblTapToStart.text = dm.LocalStr("TAP TO START");
		
		// An unsupported column count builds no pieces, so Update stays in LOADING.
		if ( CalculateNumOfBlocks() )
		{
			InitializePuzzle();
		}
		
		InitializeGUI();
		
		// 배경사진을 랜덤으로
		bgphoto.sprite = dm.GetBGSprite();

		dm.ShowAdsGame();
		
		if ( dm.IsHitGameEndInterstitialDisplay() ) {
			dm.RequestAdMobInterstitial();
		}
		
		// 공략 패널
		if ( dm.iPlayCount == 1 ) {
			panelNGUIDialogHelp.gameObject.SetActive(true);
		}
    }
    
    // Update is called once per frame
	void Update () {
		switch ( dm.gmstate ) {
		case DataManager.GameState.LOADING:
			// Pieces exist only after SetPuzzleImage succeeds; on a load failure the state stays
			// LOADING behind the error label.
			if ( 0 < listPiece.Count ) {
				dm.gmstate = DataManager.GameState.READY;
				objNGUIButtonTapStart.SetActive(true);
				objLoading.SetActive(false);
			}
			break;
		case DataManager.GameState.READY:
			break;
		case DataManager.GameState.SHUFFLE:
			break;
		case DataManager.GameState.PLAYING:
			// Re-enables dragging after a tween locked it, once no tween runs and no piece is
			// held.
			if ( !isPieceMoving && isPieceDragLocked && !isPiecePressed ) {
				OnOffDraggingPieceAll(true);
			}
			
			DrawElapsedTime();
			
			if( CheckCorrectAllPieces() )
			{
				dm.gmstate = DataManager.GameState.GAMEEND;
				Debug.Log("GameState.GAMEEND");
				
				OnOffDraggingPieceAll(false);
				// Setting the flag blocks clicks and rotations on pieces after the clear.
				isPieceMoving = true;
				
				iClearSec = (int)(Time.time - fStartTime);
				// The delay gives the last tween a moment to settle before the result window
				// appears.
				Invoke("ShowGameEndGUI", 0.4f);
			}
	        break;
	    case DataManager.GameState.GAMEEND:
    		break;
		}
	}
	
	void DrawElapsedTime()
	{
		int iElapsed = (int)(Time.time - fStartTime);
		
		// e.g. 3725 s gives 1 h, 2 min, 5 s and shows "01:02:05"; 125 s shows "02:05".
		int iHourPart = iElapsed/3600;
		int iMinutePart = (iElapsed - iHourPart*3600)/60;
		int iSecondPart = iElapsed - iHourPart*3600 - iMinutePart*60;
		
		if ( 0 < iHourPart ) {
			lblNGUIElapsedTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", iHourPart, iMinutePart, iSecondPart);
		} else {
			lblNGUIElapsedTime.text = string.Format("{0:D2}:{1:D2}", iMinutePart, iSecondPart);
		}
		
		// 힌트 2 : 번호 표시 시간
		if ( isHint2Use ) {
			float fBetween = Time.time - fHint2StartTime;
			float fRemain = dm.HINT_NUMBER_SEC - fBetween;
			
			// When time runs out, ShowHideHint2 hides the numbers and the bar, leaving the bar
			// full for next time.
			if ( fRemain <= 0 ) {
				ShowHideHint2();
				progressBarHint2.value = 1.0f;
			} else {
				// Remaining fraction; e.g. with a 10 s limit and 4 s elapsed, the value is 0.6.
				progressBarHint2.value = fRemain/ dm.HINT_NUMBER_SEC;
			}
		}
	}
	
	private bool CalculateNumOfBlocks()
	{
		// Rows cover 2 to 6 pieces per side: total blocks across the board, then frame blocks per
		// edge.
		int[,] iarrayBlockCols = new int[ , ]  {
			{ 14 , 1 },	// 2 x 2
			{ 17 , 1 },	// 3 x 3
			{ 22 , 1 },	// 4 x 4
			{ 22 , 1 },	// 5 x 5
			{ 26 , 1 }	// 6 x 6
		};

		// e.g. 4 columns gives idx 2, which selects 22 blocks with 1 frame block.
		int idx = iPieceCol-2;
		
		if ( 0 <= idx && idx < iarrayBlockCols.GetLength(0) ) {
			iBlockCol = iarrayBlockCols[idx,0];	// 블럭 갯수
			iFrameBlocks = iarrayBlockCols[idx,1];	// 프레임 블럭 수
		} else {
			Debug.Log("ERROR: Piece Num of Col is out of range");
			return false;
		}
		
		return true;
	}
	
	private void InitializeGUI()
	{
		// Label
		lblNGUIElapsedTimeCapt.text = dm.LocalStr("ELAPSED TIME");
		lblCol.text = dm.iPuzzleCol.ToString() + "x" + dm.iPuzzleCol.ToString();
		lblNGUIHint1Capt.text = dm.LocalStr("HINT1");
		lblNGUIHint2Capt.text = dm.LocalStr("HINT2");
		
		// Button
		objNGUIButtonTapStart.SetActive(false);
		
		PuzzleSetInfo psi = dm.GetPuzzleSetInfo(dm.iLastListIndex);
		if ( psi != null )
		{
			lblStampName.text = psi.packName;
		}
		
		lblNumber.text = "#"+dm.iPuzzleNumber.ToString();
		
		UILabel l1 = btnNGUIHint1.transform.FindChild("LabelUseCoin").GetComponent<UILabel>();
		l1.text = dm.HINT_MINI_COIN.ToString();
		UILabel l2 = btnNGUIHint2.transform.FindChild("LabelUseCoin").GetComponent<UILabel>();
		l2.text = dm.HINT_NUMBER_COIN.ToString();
		
		SetEnabelHintButton(btnNGUIHint1, false);
		SetEnabelHintButton(btnNGUIHint2, false);

		progressBarHint2.gameObject.SetActive(false);
	}
	
	void SetEnabelHintButton( UIButton btnHint, bool isEnable )
	{
		btnHint.isEnabled = isEnable;
		
		Transform t = btnHint.transform.FindChild("FG");
		if ( t != null ) {
			t.gameObject.SetActive(!isEnable);
		}
	}
	
	private void InitializePuzzle()
	{
		Debug.Log("InitializePuzzle()");
		
		InitializeSizeOfPuzzleBase();
		
		// 퍼즐이미지 읽어와서 세팅
		StartCoroutine(dm.LoadPuzzleImage(dm.sSetID, dm.sPuzzleID, dm.iPuzzleImageVersion, (txImg) => {
			SetPuzzleImage(txImg);
		}));
	}
	
	private void InitializeSizeOfPuzzleBase()
	{
		UIWidget w = objNGUIContPuzzleBase.GetComponent<UIWidget>();
		int iBaseW = w.width;
		int iOrgW = iBaseW;
		
		// Trims the board to a multiple of the block count. For a width of 1000 and 22 blocks: 45
		// px blocks and a 990 px board, and the 10 px remainder goes 5 to each side through the
		// anchors. An odd 11 gives 6 left and 5 right.
		int iPuzzleBlockWidth = iBaseW / iBlockCol;
		iPuzzleBaseWidth = iPuzzleBlockWidth * iBlockCol;
		
		int iPieceWidth = iBaseW - iPuzzleBaseWidth;
		int iLeft = iPieceWidth - iPieceWidth/2;
		int iRight = iPieceWidth - iLeft;
		w.leftAnchor.absolute += iLeft;
		w.rightAnchor.absolute -= iRight;
		
		if ( txCompImg == null ) {
			Transform t = objNGUIContPuzzleBase.transform.FindChild("CompleteImage");
			txCompImg = t.GetComponent<UITexture>();
		}

		// Ratio of design aspect to screen aspect, used to scale pixel offsets. The 130-unit
		// bottom offset is halved on iPad and multiplied by 1.5 on screens taller than 1.7:1.
		float fRootAspect = (float)w.root.manualHeight / (float)w.root.manualWidth;
		// ex>2560 / 1584 = 1.616
		float fScreenAspect = (float)Screen.height / (float)Screen.width;
		float f1Px = fRootAspect/fScreenAspect;
		int iCenter = (int)(f1Px * 130);
		
		if ( dm.isIPad ) {
			iCenter = iCenter/2;
		}
		
		if ( 1.7f < fScreenAspect ) {
			iCenter = (int)(iCenter*1.5f);
		}
		
		Debug.Log("Screen.height:"+Screen.height.ToString());
		Debug.Log("i100px:"+iCenter.ToString()+"f1Px:"+f1Px.ToString());
		
		// The bottom sits iCenter up, and the top is set so the board spans iOrgW vertically,
		// matching its width.
		w.topAnchor.absolute = -(w.root.activeHeight - iCenter - iOrgW);
		w.bottomAnchor.absolute = iCenter;
		
		// MiniImage
		UIWidget w2 = objNGUIMiniImage.GetComponent<UIWidget>();

		// The anchors make the mini image a square of side iriyome, inset iryoutasi from its
		// anchor corner. On iPad the side comes from the board's top anchor instead.
		int iriyome = (int)(f1Px * 166);
		
		int iryoutasi = (int)(f1Px*4);
		if ( dm.isIPad ) {
			iryoutasi = iryoutasi/2;
			iriyome = -w.topAnchor.absolute - iryoutasi*10;
		}
		
		w2.leftAnchor.absolute = -iriyome-iryoutasi;
		w2.topAnchor.absolute = iriyome+iryoutasi;
		w2.rightAnchor.absolute = -iryoutasi;
		w2.bottomAnchor.absolute = iryoutasi;
	}
	
	private void SetPuzzleImage( Texture2D txImg ) {
		// 타임아웃 등으로 이미지를 읽어들이지 못할 경우 종료
		if ( txImg == null )
		{
			// No pieces are built, so play cannot start.
			objLoading.SetActive(false);
			lblError.text = dm.LocalStr("NETWORK ERROR");
			lblError.gameObject.SetActive(true);
			
			return;
		}
		
		// 완성시 사용될 이미지
		txCompImg.mainTexture = txImg;
		
		// 원본 미니이미지 - 통상은 안 보임
		UITexture tx = objNGUIMiniImage.GetComponent<UITexture>();
		tx.mainTexture = txImg;
		objNGUIMiniImage.SetActive(false);
		
		// 힌트1 텍스쳐
		textureHint1MiniImage.mainTexture = txImg;
		
		// 기존에 생성한 조각 모조리 삭제
		if ( 0 < listPiece.Count )
		{
			listPiece.RemoveRange(0, listPiece.Count);
		}
		
		// Blocks per piece side, using integer division: (22-2)/4 = 5 for 4 columns, and (14-2)/2
		// = 6 for 2 columns.
		int iBlockCount = ( iBlockCol - iFrameBlocks - iFrameBlocks )/ iPieceCol;
		
		float fUVOnePiece = 1.0f/iBlockCol;
		int iPuzzleBlockWidth = iPuzzleBaseWidth/iBlockCol;
		int iLeftUpFrame = iPuzzleBlockWidth*iFrameBlocks;
		int iPiecePixelWidth = iPuzzleBlockWidth*iBlockCount;
		
		iPieceWidthHalf = iPiecePixelWidth/2;
		
		// Pieces are laid out row by row: piece i sits in row i/iPieceCol and column i%iPieceCol.
		for( int i=0; i<iPieceCol*iPieceCol; i++ )
		{
			GameObject goPiece = Instantiate(prefabPiece, Vector3.zero, Quaternion.identity) as GameObject;
			BoxCollider boxCollider = goPiece.GetComponent<BoxCollider>();
			boxCollider.size = new Vector3(iPiecePixelWidth, iPiecePixelWidth);
			
			goPiece.transform.parent = objNGUIContPuzzleBase.transform;
			listPiece.Add(goPiece);
			
			// UV origin is bottom-left, so rows count down from the top. With 4 columns and 22
			// blocks, piece 5 (row 1, column 1) gets x = 6/22, y = 1 - 1/22 - 10/22 = 11/22 and
			// size 5/22.
			Rect rUV = new Rect( 
				fUVOnePiece * iFrameBlocks + i%iPieceCol * fUVOnePiece*iBlockCount,
				1 - fUVOnePiece*iFrameBlocks - (1 + i/iPieceCol) * fUVOnePiece * iBlockCount,
				 fUVOnePiece * iBlockCount, fUVOnePiece * iBlockCount
				);
			
			// Centre in container space, with y going down. For 45 px blocks: frame 45, piece 225,
			// half 112; piece 5 lands at (382, -382).
			Vector3 v3CorrectPos = new Vector3(
				iLeftUpFrame + iPieceWidthHalf + i%iPieceCol*iPiecePixelWidth, 
				- iLeftUpFrame - iPieceWidthHalf - i/iPieceCol*iPiecePixelWidth
				);
			
			Piece ip = goPiece.transform.GetComponent<Piece>();
			
			// The lock keys are one-based, while piece names are zero-based.
			bool isLock = tblLockPieceNumber.ContainsKey((i+1).ToString());
			
			ip.InitializePiece(this, i.ToString(), v3CorrectPos, txImg, rUV, iPiecePixelWidth, isLock);
		
			// 힌트용 텍스쳐 좌표
			if ( i == 0 )
			{
				textureHint2MiniImage.mainTexture = txImg;
				textureHint2MiniImage.uvRect = rUV;
			}
		}
		
		// Back board
		Transform t = objNGUIContPuzzleBase.transform.FindChild("BackBoard");
		UIWidget wBack = t.GetComponent<UIWidget>();
		// The BackBoard is inset by the frame width on every edge.
		wBack.leftAnchor.absolute = iLeftUpFrame;
		wBack.rightAnchor.absolute = -iLeftUpFrame;
		wBack.bottomAnchor.absolute = iLeftUpFrame;
		wBack.topAnchor.absolute = -iLeftUpFrame;
		
		// Pieces stay fixed until a shuffle ends and PLAYING unlocks them.
		OnOffDraggingPieceAll(false);
	}
	
	IEnumerator WaitShuffle(float waitTime) {
		// The coroutine waits on scaled time, so a pause delays the shuffle.
		yield return new WaitForSeconds(waitTime);
		SoundManager.Instance.PlaySE(3);
		DoShuffle();
	}
	
	private void DoShuffle()
	{
		dm.gmstate = DataManager.GameState.SHUFFLE;
		// 섞기 애니메이션 종료까지 Drag 금지
		isPieceMoving = true;

		// 잠금조각을 제외한 idx 리스트업
		int[] beforeArray = new int[listPiece.Count - tblLockPieceNumber.Count];
		int[] afterArray = new int[listPiece.Count - tblLockPieceNumber.Count];

		int iUnlockedCount = 0;
		for ( int i=0; i<listPiece.Count; i++ ) {
			if ( tblLockPieceNumber.ContainsKey((i+1).ToString()) ) {
				continue;
			}
			
			beforeArray[iUnlockedCount] = i;
			afterArray[iUnlockedCount] = i;
			iUnlockedCount++;
		}
		
		// 섞기
		dm.ShuffleArray(afterArray);
		
		// 테스트 모드
		if ( dm.isTestMode )
		{
			// Test mode skips the tweens. The counter drops to -1, which still counts as done, so
			// PLAYING starts at once.
			NotifiedShuffleEndFromPiece();
		} else {
			for ( int i=0; i<beforeArray.Length; i++ ) {
				Debug.Log("iOrderIndex:" + beforeArray[i].ToString() );
				GameObject go1 = (GameObject)listPiece[beforeArray[i]];
				GameObject go2 = (GameObject)listPiece[afterArray[i]];
				go1.SendMessage("ChangeFlagToShuffling");
				// All target positions are read in this frame, before any tween advances, so the
				// pieces take up one consistent permutation.
				go1.SendMessage("MovePieceTween", go2.transform.localPosition);
				go1.SendMessage("RotatePieceTween");
				// One count per moved piece; only the move tween's end reports back, not the
				// rotation's.
				iShufflePieceCount++;
			}
		}
	}

	// Checking game end, if all pieces are in position, return true
	private bool CheckCorrectAllPieces()
	{
		// Test mode never ends the game.
		if ( dm.isTestMode ) return false;
		
		for ( int i=0; i<listPiece.Count; i++ ) {
			GameObject go = (GameObject)listPiece[i];
			Piece p = go.transform.GetComponent<Piece>();
			if ( !p.IsCorrectPosition() ) {
				return false;
			}
		}
		return true;
	}
	
	// 조각으로부터의 셔플이 끝났다는 신호
	public void NotifiedShuffleEndFromPiece()
	{
		iShufflePieceCount--;
		// Only the last finishing piece starts the timer and enables the hint buttons.
		if ( iShufflePieceCount <= 0 ) {
			Debug.Log("iShufflePieceCount:"+iShufflePieceCount.ToString());
			
			isPieceMoving = false;
			dm.gmstate = DataManager.GameState.PLAYING;
			
			fStartTime = Time.time;
			
			SetEnabelHintButton(btnNGUIHint1, true);
			SetEnabelHintButton(btnNGUIHint2, true);
		}
	}
	
	// Checking target pos to swap, if no target, return Vector3 ZERO
	public Vector3 CheckSwapTargetPosition(Vector3 v3PiecePos, Vector3 v3PieceBackPos, int iPieceNumber)
	{
		// Zero means "no swap" to Piece.OnPress.
		Vector3 targetRet = Vector3.zero;
		
		for ( int i=0; i<listPiece.Count; i++ ) {
			if ( i == iPieceNumber ) {
				continue;
			}
			
			GameObject go = (GameObject)listPiece[i];
			// Checks whether the dropped piece's centre lies inside another piece's square, half a
			// piece width each way from that piece's centre.
			if ( go.transform.localPosition.x - iPieceWidthHalf < v3PiecePos.x )
			{
				if ( v3PiecePos.x < go.transform.localPosition.x + iPieceWidthHalf )
				{
					if ( go.transform.localPosition.y - iPieceWidthHalf < v3PiecePos.y ) {
						if ( v3PiecePos.y < go.transform.localPosition.y + iPieceWidthHalf ) {
							
							Piece p = go.transform.GetComponent<Piece>();
							if ( p.isLocked ) {
								// A locked piece under the drop ends the search with no swap,
								// rather than looking further.
								break;
							}
							
							Debug.Log("iPieceNumber:"+iPieceNumber.ToString()+" i:"+i.ToString()+" Inside:"+go.transform.localPosition.ToString()+" v3PiecePos:"+v3PiecePos.ToString());
							// 움직였다면
							targetRet = go.transform.localPosition;
							// 타겟 조각 이동
							((GameObject)(listPiece[i])).SendMessage("MovePieceTween", v3PieceBackPos);
							break;
						}
					}
				}
			}
		}
		
		return targetRet;
	}
	
	public void OnOffDraggingPieceAll( bool isOn )
	{
		for( int i=0; i<listPiece.Count; i++ )
		{
			((GameObject)(listPiece[i])).SendMessage("OnOffDragging", isOn);
		}
		// Update reads this to know when to unlock dragging.
		isPieceDragLocked = !isOn;
	}
	
	private void ShowGameEndGUI()
	{
		SoundManager.Instance.PlaySE(4);
		
		int iBeforeScore = dm.GetScoreInPuzzleAndCol(dm.sSetID, dm.sPuzzleID, dm.iPuzzleCol);
		
		// Score 계산 & 코인
		bool isNewRecord = false;
		// isNewRecord is returned by DataManager.CalcScore.
		int iScore = dm.CalcScore( dm.iPuzzleCol, iClearSec, out isNewRecord );
		
		// 기록 갱신(해당 변경시)
		iRewardCoin = 0;
		// Coins are paid only when the score beats the stored one and CalcScore also reports a new
		// record.
		bool isReward = (iBeforeScore < iScore);
		if ( isReward ) {
			if ( isNewRecord ) {
				iRewardCoin = dm.NumOfRewardCoins(dm.iPuzzleCol);
				dm.IncreaseCoin(iRewardCoin);
			}
			
			dm.SetScore(dm.sSetID, dm.sPuzzleID, dm.iPuzzleCol, iScore);
		}
		dm.SaveScoreData();
		
		// Ranking
		dm.ReportScore();
		
		// Label
		GameEndGUIController gec = objNGUIContainerGameEnd.GetComponent<GameEndGUIController>();
		gec.SetLabelScoreAndReward( iScore, iRewardCoin, isReward );
		
		// Show window
		objNGUIContainerGameEnd.SetActive(true);
	}
	
#region Button Events

	public void PushedTapToStart() {
		
		// Starts the shuffle after a short delay.
		StartCoroutine(WaitShuffle(0.1f));
		
		objNGUIButtonTapStart.SetActive(false);
	}
	
	public void PushedHint1()
	{
		// Ignored while hint 1's image is already shown.
		if ( objNGUIMiniImage.activeSelf == true ) {
			return;
		}
		
		SoundManager.Instance.PlaySE(0);
		
		DialogConfirmUseCoin d = panelNGUIDialogConfirm.GetComponent<DialogConfirmUseCoin>();
		
		// Hint1Used is passed by name for the dialog to invoke on this object.
		d.SetUseCoinAndCallback( dm.HINT_MINI_COIN, gameObject, "Hint1Used");
		
		panelNGUIDialogConfirm.gameObject.SetActive(true);
	}
	
	public void Hint1Used()
	{
		dm.DecreaseCoin(dm.HINT_MINI_COIN);
		ShowHint1();
	}
	
	private void ShowHint1()
	{
		objNGUIMiniImage.SetActive(true);
		
		TweenScale tweenScale = objNGUIMiniImage.GetComponent<TweenScale>();
		tweenScale.PlayForward();
		
		// Hiding the button limits hint 1 to one use per game.
		btnNGUIHint1.gameObject.SetActive(false);
	}

	public void PushedHint2()
	{
		if ( dm.isTestMode )
		{
			// Test mode toggles the numbers for free, without the dialog.
			for( int i=0; i<listPiece.Count; i++ )
			{
				((GameObject)(listPiece[i])).SendMessage("ShowOrHidePieceNumber");
			}
			return;
		}
		
		DialogConfirmUseCoin d = panelNGUIDialogConfirm.GetComponent<DialogConfirmUseCoin>();
		SoundManager.Instance.PlaySE(0);
		d.SetUseCoinAndCallback( dm.HINT_NUMBER_COIN, gameObject, "Hint2Used");
		panelNGUIDialogConfirm.gameObject.SetActive(true);
	}
	
	public void Hint2Used()
	{
		dm.DecreaseCoin(dm.HINT_NUMBER_COIN);
		ShowHideHint2();
		
		// DrawElapsedTime counts the display time down from here.
		fHint2StartTime = Time.time;
	}
	
	private void ShowHideHint2()
	{
		for( int i=0; i<listPiece.Count; i++ )
		{
			((GameObject)(listPiece[i])).SendMessage("ShowOrHidePieceNumber");
		}
		
		isHint2Use = !isHint2Use;
		
		// The button stays disabled while the numbers are showing.
		SetEnabelHintButton(btnNGUIHint2, !isHint2Use);
		if ( isHint2Use ) {
			progressBarHint2.gameObject.SetActive(true);
		} else {
			progressBarHint2.gameObject.SetActive(false);
		}
	}
	
	// 줄이는 애니메이션 종료후 숨김
	public void EndAnimationHint1Closed()
	{
		if ( objNGUIMiniImage.activeSelf ) {
			// A scale of 0 or less means the shrink tween has finished.
			if ( objNGUIMiniImage.transform.localScale.x <= 0.0f ) {
				objNGUIMiniImage.SetActive(false);
			}
		}
	}
	
	//[GUI Button]
	public void PushedPause()
	{
		SoundManager.Instance.PlaySE(0);
		
		// Restored by PushedResume. Time.time stops while timeScale is 0, so the elapsed timer
		// pauses too.
		gsPauseTmp = dm.gmstate;
		dm.gmstate = DataManager.GameState.PAUSE;
		panelNGUIPause.SetActive(true);
		
		Time.timeScale = 0.0f;
		
		dm.ShowAdsPause();
	}
	
	public void PushedResume()
	{
		SoundManager.Instance.PlaySE(0);
		
		dm.gmstate = gsPauseTmp;
		panelNGUIPause.SetActive(false);
		
		Time.timeScale = 1.0f;
		
		dm.ShowAdsGame();
	}
	
	public void PushedRetry()
	{
		SoundManager.Instance.PlaySE(1);
		
		Application.LoadLevel("Game");
	}
	
	public void PushedExit()
	{
		SoundManager.Instance.PlaySE(1);
		
		dm.gmstate = DataManager.GameState.PUZZLESELECT;
		
		Application.LoadLevel("Select");
	}
	
	public void PushedNext()
	{
		SoundManager.Instance.PlaySE(0);
		
		int iTotalPuzzleNum = dm.NumOfPuzzleInfo();
		// iPuzzleNumber is one-based. From puzzle 3 of 10 it becomes 4, whose info sits at index
		// 3.
		if ( dm.iPuzzleNumber < iTotalPuzzleNum ) {
			dm.iPuzzleNumber = dm.iPuzzleNumber + 1;
			
			// Next Game Pref Update
			int iCurIdx = dm.iPuzzleNumber-1;
			PuzzleInfo pi = dm.GetPuzzleInfo(iCurIdx);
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
				panelNGUIDialogSelectPiece.SetActive(true);
				DialogSelectPiece d = panelNGUIDialogSelectPiece.GetComponent<DialogSelectPiece>();
				d.SetScoreAndStar();
				dm.HideAdAll();
			} else {
				Application.LoadLevel("Game");
			}
		} else {
			dm.gmstate = DataManager.GameState.PUZZLESELECT;
			
			Application.LoadLevel("Select");
		}
	}
	
	//[Social Connector]
	public void PushedShare() {
		Debug.Log("PushedShare");
		SoundManager.Instance.PlaySE(0);
		
		SocialConnector.Share( dm.StringForShare(), dm.sShareURL, dm.PathForSCapture() );
	}
	
#endregion
}
