/*
 * A puzzle piece that moves in response to NGUI press and click events. Pressing lifts its widgets
 * above the other pieces, and Update then drags it after the pointer each frame. Releasing asks
 * PuzzleController for a swap target, then tweens the piece into the target's slot or back to
 * where it started. EndMoveAnimation and EndRotateAnimation clear the shared static isPieceMoving
 * flag and restore depth; during a shuffle they report to the controller instead. InitializePiece
 * must run first, because it sets the texture region, the lock state and the correct position that
 * IsCorrectPosition checks later.
 */
using UnityEngine;

public class Piece : MonoBehaviour {

	public bool isShuffling = false;
	public bool isLocked = false;

	PuzzleController ctrlPuzzle = null;

	UIWidget widgetPiece = null;
	UIWidget widgetOverlay = null;
	UIWidget widgetLabel = null;
	TweenPosition tweenPosition = null;
	TweenRotation tweenRotation = null;
	
	/// <summary>
	/// Image widget depth read in Start. At rest the overlay and label sit at +1 and +2 above it; a
	/// lifted piece uses +3 to +5.
	/// </summary>
	int iBaseDepth;
	
	/// <summary>
	/// Local position at press time; the piece returns here when release finds no swap target.
	/// </summary>
	Vector3 v3BackPosition;
	bool canDrag = false;
	/// <summary>
	/// Offset from the pointer to the piece, captured on the first drag frame where the pointer has
	/// moved. Zero means "not captured yet", so press and OnOffDragging reset it.
	/// </summary>
	Vector3 v3DiffCenter = Vector3.zero;
	
	bool isPressed = false;
	Vector3 v3PressPos;
	
	// Use this for initialization
	void Start () {
		// The lookups assume children named Image, Overlay and LabelNumber exist on the prefab.
		Transform tImage = transform.FindChild("Image");
		widgetPiece = tImage.GetComponent<UIWidget>();
		Transform tOverlay = transform.FindChild("Overlay");
		widgetOverlay = tOverlay.GetComponent<UIWidget>();
		Transform tLabelNumber = transform.FindChild("LabelNumber");
		widgetLabel = tLabelNumber.GetComponent<UIWidget>();
		
		// Hidden until hint 2 toggles it with ShowOrHidePieceNumber.
		widgetLabel.gameObject.SetActive(false);
		
		iBaseDepth = widgetPiece.depth;
		
		tweenPosition = transform.GetComponent<TweenPosition>();
		// Disabled so nothing plays on spawn; MovePieceTween and RotatePieceTween enable them
		// again.
		tweenPosition.enabled = false;

		tweenRotation = transform.GetComponent<TweenRotation>();
		tweenRotation.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if ( isPressed ) {
			DragPiece();
		}
	}
	
	/// <summary>
	/// Raising by 3 puts all three widgets above every resting piece's base to base+2, provided all
	/// pieces share the prefab's base depth.
	/// </summary>
	void UpOrResetPieceDepth(bool isUp)
	{
		if ( isUp )
		{
			widgetPiece.depth = iBaseDepth+3;
			widgetOverlay.depth = iBaseDepth+4;
			widgetLabel.depth = iBaseDepth+5;
		}
		else
		{
			widgetPiece.depth = iBaseDepth;
			widgetOverlay.depth = iBaseDepth+1;
			widgetLabel.depth = iBaseDepth+2;
		}
	}
	
	/// <summary>
	/// IsCorrectPosition compares against this grid position with exact equality.
	/// </summary>
	private Vector3 v3CorrectPosition = Vector3.zero;
	
	public void InitializePiece(PuzzleController p, string sName, Vector3 v3Pos, Texture2D txImage, Rect rectUV, int iWidth, bool isLock)
	{
		Transform tImage = transform.FindChild("Image");
		UITexture txPiece = tImage.GetComponent<UITexture>();
		ctrlPuzzle = p;
		name = sName;
		Transform tLabelNumber = transform.FindChild("LabelNumber");
		UILabel l = tLabelNumber.GetComponent<UILabel>();
		// name is the zero-based index as a string, and the label shows it one-based ("0" becomes
		// "1"). int.Parse requires a numeric name.
		l.text = (int.Parse(name)+1).ToString();
		
		v3CorrectPosition = v3Pos;
		transform.localPosition = v3Pos;
		transform.localScale = Vector3.one;
		txPiece.mainTexture = txImage;
		txPiece.uvRect = rectUV;
		txPiece.width = txPiece.height = iWidth;
		
		isLocked = isLock;
		// A locked piece stays at its correct position, is never draggable, and has its Overlay
		// hidden.
		OnOffDragging(!isLocked);
		
		Transform tOverlay = transform.FindChild("Overlay");
		tOverlay.gameObject.SetActive(!isLocked);
	}
	
	public void ChangeFlagToShuffling()
	{
		isShuffling = true;
	}
	
	public void MovePieceTween(Vector3 moveToPosition)
	{
		// Only a player move lifts the piece; shuffle tweens stay at base depth.
		if ( isShuffling == false )
		{
			UpOrResetPieceDepth(true);
		}
		
		tweenPosition.enabled = true;
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = moveToPosition;
		// Resetting before PlayForward restarts from the new from value, even if this tween
		// already finished once.
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
		
		// The first player move sets the global flag and disables dragging everywhere.
		// PuzzleController.Update re-enables dragging once nothing is moving or pressed.
		if ( isShuffling == false && PuzzleController.isPieceMoving == false ) {
			PuzzleController.isPieceMoving = true;
			ctrlPuzzle.OnOffDraggingPieceAll(false);
		}
	}
	
	public void EndMoveAnimation() {
		if ( isShuffling ) {
			// The controller counts these notifications down to leave the shuffle state.
			ctrlPuzzle.NotifiedShuffleEndFromPiece();
			isShuffling = false;
		} else {
			PuzzleController.isPieceMoving = false;
			UpOrResetPieceDepth(false);
		}
	}
	
	public void RotatePieceTween()
	{
		float fAngle = 90.0f;
		
		if ( isShuffling == false )
		{
			UpOrResetPieceDepth(true);
		}
		else
		{
			// Random.Range with int bounds excludes the maximum, so the shuffle adds 0, 90, 180 or
			// 270 degrees.
			int iRandomAngle = Random.Range(0,4);
			fAngle = fAngle * iRandomAngle;
		}
		
		tweenRotation.enabled = true;
		Vector3 v = transform.localEulerAngles;
		tweenRotation.from = v;
		v.z += fAngle;
		tweenRotation.to = v;
		tweenRotation.ResetToBeginning();
		tweenRotation.PlayForward();
		
		// Unlike MovePieceTween, this also runs during shuffling; DoShuffle has already set the
		// flag by then.
		if ( PuzzleController.isPieceMoving == false ) {
			PuzzleController.isPieceMoving = true;
			ctrlPuzzle.OnOffDraggingPieceAll(false);
		}
	}
	
	public void EndRotateAnimation() {
		PuzzleController.isPieceMoving = false;
		UpOrResetPieceDepth(false);
	}
	
	public void OnOffDragging(bool isOn) {
		// A locked piece never becomes draggable, whatever isOn is.
		canDrag = isOn & !isLocked;
		v3DiffCenter = Vector3.zero;
	}
	
	void OnPress(bool isDown) {
		if ( isLocked )
		{
			return;
		}
		
		// While dragging is globally locked, only the pressed state is recorded, so the controller
		// waits for release before unlocking.
		if ( PuzzleController.isPieceDragLocked == true ) {
			PuzzleController.isPiecePressed = isDown;
			return;
		}
		
		if ( isDown ) {
			PuzzleController.isPiecePressed = true;
			UpOrResetPieceDepth(true);
			v3BackPosition = transform.localPosition;
			v3DiffCenter = Vector3.zero;
			isPressed = true;
			
			// World-space press point. DragPiece ignores frames where the pointer hasn't left it,
			// so a tap that leads to OnClick does not shift the piece.
			v3PressPos = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition).origin;
		} else {
			isPressed = false;
			if ( PuzzleController.isPiecePressed ) {
				PuzzleController.isPiecePressed = false;
				UpOrResetPieceDepth(false);
				
				// A nonzero result is the other piece's position, and that piece has already been
				// sent to v3BackPosition.
				Vector3 v = ctrlPuzzle.CheckSwapTargetPosition(transform.localPosition, v3BackPosition, int.Parse(name));
				if ( v == Vector3.zero ) {
					if ( v3BackPosition != transform.localPosition ) {
						
						float f = Vector3.Distance(v3BackPosition , transform.localPosition);
						// A drop under 5 units away (e.g. a 3-unit wobble) snaps back instantly;
						// anything farther tweens, which also locks dragging.
						if ( f < 5.0f ) {
							transform.localPosition = v3BackPosition;
						} else {
							MovePieceTween(v3BackPosition);
						}
					}
				} else {
					SoundManager.Instance.PlaySE(3);
					MovePieceTween(v);
				}
			}
		}
	}
	
	void DragPiece() {
		if ( !canDrag ) {
			return;
		}
		
		Ray r = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		Vector3 pos = r.origin;
		// The pointer has not moved since the press.
		if ( v3PressPos == pos ) {
			return;
		}
		
		Vector3 objPos = transform.position;
		if ( v3DiffCenter == Vector3.zero ) {
			v3DiffCenter = objPos - pos;
		}
		
		// Keeps the grab point under the pointer instead of centring the piece on it.
		transform.position = pos + v3DiffCenter;
	}
	
	void OnClick() {
		Debug.Log("OnClick:"+name);
		if ( isLocked ) {
			return;
		}
		
		if ( PuzzleController.isPieceMoving == false && isShuffling == false ) {
			SoundManager.Instance.PlaySE(2);
			RotatePieceTween();
		}
	}
	
	/// <summary>
	/// Same checks as OnClick, without the sound.
	/// </summary>
	void RoatePiece() {
		if ( isLocked ) {
			return;
		}
		
		if ( PuzzleController.isPieceMoving == false && isShuffling == false ) {
			RotatePieceTween();
		}
	}
	
	public void ShowOrHidePieceNumber()
	{
		// Toggles, so a second call hides the numbers again.
		bool isFlag = widgetLabel.gameObject.activeSelf;
		widgetLabel.gameObject.SetActive(!isFlag);
	}
	
	public bool IsCorrectPosition()
	{
		// Exact position equality works because tweens end exactly on their to value. The
		// quaternion z must be near 0, which holds at 0 degrees but not at 90, 180 or 270 about z.
		if ( transform.localPosition == v3CorrectPosition ) {
			
			if ( -0.01f < transform.localRotation.z ) {
				if ( transform.localRotation.z < 0.01f ) {
					return true;
				}
			}
		}
		return false;
	}
}
