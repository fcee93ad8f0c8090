using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class ScoreManager
{
	private Dictionary<string, ScoreSetData> dicScoreSetData = null;

	public ScoreManager(string sScoreDataSaved)
	{
		dicScoreSetData = new Dictionary<string, ScoreSetData>();

		// Records are separated by '|' and fields by ','; each record goes to the set named by its
		// first field. Split always yields at least one element, so even a blank record is passed
		// on.
		string [] linesData = sScoreDataSaved.Split(new char [] {'|'});
		for (int i = 0; i < linesData.Length; i++) {
			string [] col = linesData[i].Split(new char [] {','});
			if (0 < col.Length) {
				ScoreSetData objScoreSetData = GetScoreSetData(col[0]);
				objScoreSetData.LoadScoreData(linesData[i]);
			}
		}
	}

	/// <summary>
	/// Only the setters call this, so reading an unknown set never adds an entry, while writing
	/// creates one.
	/// </summary>
	private ScoreSetData GetScoreSetData(string sSetID)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID];
		}
		ScoreSetData objScoreSetData = new ScoreSetData(sSetID);
		dicScoreSetData.Add(sSetID, objScoreSetData);
		return objScoreSetData;
	}

	public int TotalScore()
	{
		int totalScore = 0;
		foreach(KeyValuePair<string, ScoreSetData> kvp in dicScoreSetData) {
			totalScore += kvp.Value.TotalScoreInSet();
		}
		return totalScore;
	}

    public int [] GetScores(string sSetID, string sPuzzleID)
    {
        if (dicScoreSetData.ContainsKey(sSetID))
        {
            return dicScoreSetData[sSetID].GetScores(sPuzzleID);
        }
        // An unknown set yields a one-element array, not four piece scores, so callers cannot rely
        // on a length of 4.
        return new int[1];
    }

	public int GetScore(string sSetID, string sPuzzleID, int iCol)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID].GetScore(sPuzzleID, iCol);
		}
		return 0;
	}

	public int NumOfPuzzleCleared(string sSetID)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID].NumOfClearInSet();
		}
		return 0;
	}

	public int NumOfStarsInPuzzle(string sSetID, string sPuzzleID)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID].NumOfStarsInPuzzle(sPuzzleID);
		}
		return 0;
	}

	public int ScoreInPuzzle(string sSetID, string sPuzzleID)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID].GetScore(sPuzzleID);
		}
		return 0;
	}

	public bool IsOpenInPuzzle(string sSetID, string sPuzzleID)
	{
		if (dicScoreSetData.ContainsKey(sSetID)) {
			return dicScoreSetData[sSetID].IsOpen(sPuzzleID);
		}
		return false;
	}

	public void SetScore(string sSetID, string sPuzzleID, int iCol, int iScore)
	{
		ScoreSetData objScoreSetData = GetScoreSetData(sSetID);
		objScoreSetData.SetScore(sPuzzleID, iScore, iCol);
	}

	public void SetOpen(string sSetID, string sPuzzleID)
	{
		ScoreSetData objScoreSetData = GetScoreSetData(sSetID);
		objScoreSetData.SetLockOpen(sPuzzleID, true);
	}

	/// <summary>
	/// Sets and their records are joined with the same '|', giving the flat list of records that
	/// the constructor splits again.
	/// </summary>
	public string StringSaveDataSet()
	{
		StringBuilder sSaveData = new StringBuilder(string.Empty);

		foreach(KeyValuePair<string, ScoreSetData> kvp in dicScoreSetData) {
			if (0 < sSaveData.Length)	sSaveData.Append("|");
			sSaveData.Append(kvp.Value.StringSaveDataSet());
		}
		return sSaveData.ToString();
	}
}
