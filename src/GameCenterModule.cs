using UnityEngine;

public class GameCenterModule
{
	
	/// <summary>
	/// The same leaderboard id is used both to show scores and to submit them.
	/// </summary>
	private const string mLeaderBoardId = "YOUR_LEADERBOARD_ID";

	private const string CLASS_NAME = "jp.rentero.module.GameCenterModule";
	
	private static AndroidJavaObject jo = null;
	
	private static AndroidJavaObject GetJO ()
	{
		if (jo == null) {
			jo = new AndroidJavaObject (CLASS_NAME);
		}
		
		return jo;
	}

	public static void ShowLeaderboard(){
		GetJO().CallStatic("showLeaderboard",mLeaderBoardId);
	}

	public static void SubmitScoreToGameCenter(int score){
		// Only Android has the Java side; elsewhere, as in the editor, a win sends no score.
		if (Application.platform != RuntimePlatform.Android)
			return;
		GetJO().CallStatic("submitScoreToGameCenter",mLeaderBoardId,score);
	}

	public static void SignInGameCenter(){
		GetJO().CallStatic("signinGameCenter");
	}
}
