using UnityEngine;

// This class syncs up with Play Game Services and handles achievements
// and leaderboards
public class GameServices : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Debug.Log("Starting GameServices");

		// Keeps this object alive across scene loads so sign-in is set up only once.
		DontDestroyOnLoad(gameObject);
		
		PlayGameServices.enableDebugLog( true );
		
		Debug.Log("Initializing GS...");
		
		PlayGameServices.init("YOUR_PLAY_GAMES_APP_ID", true, true, true);
		// Toasts for achievements and welcome back appear at the top of the screen.
		PlayGameServices.setAchievementToastSettings( GPGToastPlacement.Top, 0 );
		PlayGameServices.setWelcomeBackToastSettings( GPGToastPlacement.Top, 0 );
	}
	
	// Call it to check if you have achievements functions
	public static bool IsLoggedIn()
	{
		return PlayGameServices.isSignedIn();
	}
	
	// Call it to pass your results to leaderboard, this function can also be
	// used to submit a score to specific leaderboard
	public static void SubmitScore(float score, string leaderboardID="YOUR_LEADERBOARD_ID")
	{
		
		// The score is truncated to a whole number, so 12.9 is sent as 12.
		PlayGameServices.submitScore(leaderboardID, (long) score );
	}
	
	// Call it to open apropriate leaderboard or login user
	public static void OpenLeaderboard(string leaderboardID="YOUR_LEADERBOARD_ID")
	{
		// When not signed in, the tap starts sign-in instead of showing the leaderboard, so a
		// second tap is needed.
		if( !PlayGameServices.isSignedIn() )
		{
			PlayGameServices.authenticate();
		}
		else
		{
			PlayGameServices.showLeaderboard( leaderboardID, GPGLeaderboardTimeScope.AllTime );
		}
	}
	
	// Call it to open apropriate achievements page or login user
	public static void ShowAchievements()
	{
		// Same rule as the leaderboard: sign in first, show achievements on a later call.
		if( !PlayGameServices.isSignedIn() )
		{
			PlayGameServices.authenticate();
		}
		else
		{
			PlayGameServices.showAchievements();
		}
	}
	
	// Call it to send your achievements to display them on Play Game Services
	public static void PushAchievement(string achievementId)
	{
		
		PlayGameServices.unlockAchievement( achievementId, true );
	}
}
