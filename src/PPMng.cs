using UnityEngine;

/// <summary>
/// Keeps the play data in PlayerPrefs: loaded in Awake, saved by each setter. Completed endings
/// and story balls (levels 1 to 11, laps 1 to 3) outlast a reset of the game.
/// </summary>
public class PPMng : MonoBehaviour {
	public	int		iNowlv;			//現在のレベル
	public	int		iHelpState;		//ヘルプの進行
	public	int		iHelpState2;
	private	int		iMoney;
	private	int		iGameLaps;		//周回数
	private	bool[,]	bArrStoryBall = new bool[11, 3];

	// Play data that a reset takes back to a new game's.
	private	string[]	strArrPlayKeys = { "NowLv", "HelpState", "HelpState2", "Money", "NowEND", "EndingState", "ScreenStoryBallNow" };

	void Awake () {
		loadPP ();
	}

	private void loadPP () {
		iNowlv		= PlayerPrefs.GetInt ("NowLv", 1);
		iHelpState	= PlayerPrefs.GetInt ("HelpState");
		iHelpState2	= PlayerPrefs.GetInt ("HelpState2");
		iMoney		= PlayerPrefs.GetInt ("Money");
		iGameLaps	= PlayerPrefs.GetInt ("GameLaps", 1);
		for (int i = 1; i <= 11; i++) {
			for (int j = 1; j <= 3; j++) {
				bArrStoryBall[i - 1, j - 1] = PlayerPrefs.GetInt ("StoryBall" + i + "_" + j) == 1;
			}
		}
	}

	public void setPPAddMoney () {
		iMoney++;
		PlayerPrefs.SetInt ("Money", iMoney);
	}

	public void setCompEnd01 () {
		PlayerPrefs.SetInt ("CompEnd01", 1);
	}

	public void setCompEnd02 () {
		PlayerPrefs.SetInt ("CompEnd02", 1);
	}

	public void setCompEnd03 () {
		PlayerPrefs.SetInt ("CompEnd03", 1);
	}

	public void setPPEndingState (string strState) {
		PlayerPrefs.SetString ("EndingState", strState);
	}

	public void setNowEND (bool bNowEND) {
		PlayerPrefs.SetInt ("NowEND", bNowEND ? 1 : 0);
	}

	public int getGameLaps () {
		return iGameLaps;
	}

	public bool getPPGetStoryBall (int iLv, int iLap) {
		return bArrStoryBall[iLv - 1, iLap - 1];
	}

	public void setPPGetStoryBall (int iLv, int iLap) {
		bArrStoryBall[iLv - 1, iLap - 1] = true;
		PlayerPrefs.SetInt ("StoryBall" + iLv + "_" + iLap, 1);
	}

	public void setPPScreenStoryBallNow (bool bNow) {
		PlayerPrefs.SetInt ("ScreenStoryBallNow", bNow ? 1 : 0);
	}

	/// <summary>
	/// Takes the play data back to a new game's; completed endings, story balls and the lap stay.
	/// </summary>
	public void resetPPGameData () {
		foreach (string strKey in strArrPlayKeys) {
			PlayerPrefs.DeleteKey (strKey);
		}
		loadPP ();
	}
}
