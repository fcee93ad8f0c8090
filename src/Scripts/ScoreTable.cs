/// <summary>
/// Turns seconds taken into a score: at most iMinSec gives iMaxScore with the flag set, else one
/// point off per extra second, floored at iMinScore (limit 60, max 1000, 90 seconds: 970).
/// </summary>
public class ScoreTable
{
	private int iMinSec;
	private int iMaxScore;
	private int iMinScore;
	private int iRewardCoin;

	public ScoreTable(int iMinSec, int iMaxScore, int iMinScore, int iRewardCoin)
	{
		this.iMinSec = iMinSec;
		this.iMaxScore = iMaxScore;
		this.iMinScore = iMinScore;
		this.iRewardCoin = iRewardCoin;
	}

	public int Score(int iSec, out bool isMaxScore)
	{
		if (iSec <= iMinSec) {
			isMaxScore = true;
			return iMaxScore;
		}
		isMaxScore = false;
		int iRemain = iSec - iMinSec;
		int iRet = iMaxScore - iRemain;
		if (iRet < iMinScore)	iRet = iMinScore;
		return iRet;
	}

	public int RewardCoin()
	{
		return iRewardCoin;
	}
}
