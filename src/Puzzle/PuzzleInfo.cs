/*
 * Holds one puzzle's set ID, puzzle ID, image file version, pieces per side and lock-piece string.
 * They are set once in the constructor and exposed through read-only properties.
 * PuzzleController.PushedNext copies these into DataManager to start the next puzzle.
 */
using UnityEngine;

public class PuzzleInfo {
    /**
     * PuzzleSet에 대한 ID<br>
     * Puzzle에 대한 ID<br>
     * 퍼즐 image파일의 버전<br>
     * 퍼즐 조각의 가로/세로의 개수<br>
     * 잠금조각 번호<br>
     */
    private string sSetID = string.Empty;
    private string sPuzzleID = string.Empty;
    private int iPuzzleFileVersion;
    private int iNumOfColumn;
	private string sLockPieceNumbers = string.Empty;

	public PuzzleInfo(string sSetID, string sPuzzleID, int iPuzzleFileVersion, int iNumOfColumn, string sLockPieceNumbers)
	{
		this.sSetID = sSetID;
        this.sPuzzleID = sPuzzleID;
        this.iPuzzleFileVersion = iPuzzleFileVersion;
        this.iNumOfColumn = iNumOfColumn;
		this.sLockPieceNumbers = sLockPieceNumbers;
	}
	
	public string setId {
		get{return sSetID;}
	}
	
	public string id {
		get{return sPuzzleID;}
	}
	
	public int puzzleFileVersion {
		get{return iPuzzleFileVersion;}
	}
	
	public int numOfColumn {
		get{return iNumOfColumn;}
	}
	
	/// <summary>
	/// Stored into dm.sLockPieces, which DataManager.LockPieceNumbers later turns into
	/// colon-separated piece numbers.
	/// </summary>
	public string lockPieceNumbers {
		get{return sLockPieceNumbers;}
	}
}
