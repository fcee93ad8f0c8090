/*
 * Holds one puzzle's lock flag and four per-piece scores, and converts them to and from a
 * seven-field comma line: set id, puzzle id, lock flag, then the four scores.
 */
using UnityEngine;

// ピース１枚の成績データ
public class ScoreData
{
	private int iLockOpen;
	private string sSetID = string.Empty;
	private string sPuzzleID = string.Empty;
	private int[] iScore = new int[4];

	public ScoreData(string sSetID, string sPuzzleID)
	{
		this.sSetID = sSetID;
		this.sPuzzleID = sPuzzleID;
	}

	public ScoreData(string sLineData)
	{
		string [] col = sLineData.Split(new char [] {','});

		// A line with any other field count leaves empty ids and zero scores, so the record reads
		// as locked and unscored.
		if (7 == col.Length)
		{
			sSetID = col[0];
			sPuzzleID = col[1];
			iLockOpen = int.Parse(col[2]);
			iScore[0] = int.Parse(col[3]);
			iScore[1] = int.Parse(col[4]);
			iScore[2] = int.Parse(col[5]);
			iScore[3] = int.Parse(col[6]);
		}
	}

	public string GetPuzzleID()
	{
		return sPuzzleID;
	}

	public int TotalScorePuzzle()
	{
		return iScore[0] + iScore[1] + iScore[2] + iScore[3];
	}

	public bool IsOpen()
	{
		return (iLockOpen == 1);
	}

	public int GetScore(int iCol)
	{
		// Piece columns start at 3, so columns 3 to 6 map to slots 0 to 3; column 5 reads slot 2.
		int index = iCol - 3;
		return iScore[index];
	}

    public int[] GetScores()
    {
        return iScore;
    }

	public int NumOfClear()
	{
		int numOfClear = 0;
		for (int i =0; i< iScore.Length; i++) {
			if (0 < iScore[i])	numOfClear += 1;
		}
		return numOfClear;
	}

	public void SetScore(int iScr, int iCol)
	{
		int index = iCol - 3;
		iScore[index] = iScr;
	}

	public void SetLockOpen(bool bOpen)
	{
		iLockOpen = (bOpen ? 1 : 0);
	}

	public string StringSaveData()
	{
		string sData = sSetID + ","
			+ sPuzzleID + ","
			+ iLockOpen + ","
			+ iScore[0] + ","
			+ iScore[1] + ","
			+ iScore[2] + ","
			+ iScore[3];
		return sData;
	}
}
