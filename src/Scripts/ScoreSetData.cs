/*
 * Keeps one set's score records keyed by puzzle id and answers totals, clear counts and lock state
 * from them. Records come from saved lines through LoadScoreData or are created on first write by
 * SetScore or SetLockOpen. StringSaveDataSet joins every record's line with '|' for saving. Reads
 * for an unknown puzzle return zero, false or a one-slot zero array without creating a record.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

// セットのピースの成績データ
public class ScoreSetData
{
	private Dictionary<string, ScoreData> dicScoreData = null;
	private string sSetID = string.Empty;

	public ScoreSetData(string sSetID)
	{
		this.sSetID = sSetID;
		dicScoreData = new Dictionary<string, ScoreData>();
	}

	public void LoadScoreData(string sLineData)
	{
		ScoreData objScoreData = new ScoreData(sLineData);
		string sPuzzleID = objScoreData.GetPuzzleID();
		// Dictionary.Add throws if two saved lines carry the same puzzle id.
		dicScoreData.Add(sPuzzleID, objScoreData);
	}

	public void SetScore(string sPuzzleID, int iScore, int iCol)
	{
		ScoreData objScrorData = GetScoreData(sPuzzleID);
		objScrorData.SetScore(iScore, iCol);
	}

	public void SetLockOpen(string sPuzzleID, bool bOpen)
	{
		ScoreData objScrorData = GetScoreData(sPuzzleID);
		objScrorData.SetLockOpen(bOpen);
	}

	// セットの得点合計
	public int TotalScoreInSet()
	{
		int iTotalScore = 0;
		foreach(KeyValuePair<string, ScoreData> kvp in dicScoreData) {
			// 4ピース１枚の得点
			iTotalScore += kvp.Value.TotalScorePuzzle();
		}
		return iTotalScore;
	}

	/// <summary>
	/// iCol 0 asks for the sum of all four pieces; other values are piece columns passed on to
	/// ScoreData.GetScore.
	/// </summary>
	public int GetScore(string sPuzzleID, int iCol = 0)
	{
		if (dicScoreData.ContainsKey(sPuzzleID)) {
			if (0 == iCol) {
                // ４ピース１枚の得点
                return dicScoreData[sPuzzleID].TotalScorePuzzle();
            }
            // １ピースの得点
			return dicScoreData[sPuzzleID].GetScore(iCol);
		}
		return 0;
	}

    public int[] GetScores(string sPuzzleID)
    {
        if (dicScoreData.ContainsKey(sPuzzleID))
        {
            return dicScoreData[sPuzzleID].GetScores();
        }
        return new int[1];
    }

	public bool IsOpen(string sPuzzleID)
	{
		if (dicScoreData.ContainsKey(sPuzzleID)) {
			return dicScoreData[sPuzzleID].IsOpen();
		}
		return false;
	}

	public int NumOfClearInSet()
	{
		int numOfClear = 0;
		foreach(KeyValuePair<string, ScoreData> kvp in dicScoreData) {
			numOfClear += kvp.Value.NumOfClear();
		}
		return numOfClear;
	}

	/// <summary>
	/// Stars are the count of pieces with a positive score, from zero to four.
	/// </summary>
	public int NumOfStarsInPuzzle(string sPuzzleID)
	{
		if (dicScoreData.ContainsKey(sPuzzleID)) {
			return dicScoreData[sPuzzleID].NumOfClear();
		}
		return 0;
	}

	/// <summary>
	/// Creates and stores an empty record on a miss, so the setters never meet a missing key.
	/// </summary>
	private ScoreData GetScoreData(string sPuzzleID)
	{
		if (dicScoreData.ContainsKey(sPuzzleID)) {
			return dicScoreData[sPuzzleID];
		}
		ScoreData objScoreData = new ScoreData(sSetID, sPuzzleID);
		dicScoreData.Add(sPuzzleID, objScoreData);

		return objScoreData;
	}

	public string StringSaveDataSet()
	{
		StringBuilder sb = new StringBuilder(string.Empty);

		foreach(KeyValuePair<string, ScoreData> kvp in dicScoreData) {
			// The separator goes only between records, so a single record gives a line with no
			// '|'.
			if (0 < sb.Length)	sb.Append("|");
			sb.Append(kvp.Value.StringSaveData());
		}

		return sb.ToString();
	}
}
