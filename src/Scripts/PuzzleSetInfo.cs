/// <summary>
/// Record of one puzzle set: its id, pack name, number of puzzles and puzzle info file version. The
/// constructor fixes all four values, and they are exposed only through read-only properties with
/// no setters.
/// </summary>
public class PuzzleSetInfo
{
	private int iNumOfPuzzles;
	private string sSetID = string.Empty;
	private string sPackName = string.Empty;
	private int iPuzzleInfoFileVersion = 1;

	public PuzzleSetInfo(string sSetID, string sPackName, int iNumOfPuzzles, int iPuzzleInfoFileVersion)
	{
		this.sSetID = sSetID;
		this.sPackName = sPackName;
		this.iNumOfPuzzles = iNumOfPuzzles;
		this.iPuzzleInfoFileVersion = iPuzzleInfoFileVersion;
	}

	public string id
	{
		get { return sSetID; }
	}

	public string packName
	{
		get { return sPackName; }
	}

	public int numOfPuzzles
	{
		get { return iNumOfPuzzles; }
	}

	public int puzzleInfoFileVersion
	{
		get{ return iPuzzleInfoFileVersion; }
	}
}
