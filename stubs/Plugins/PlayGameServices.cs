// Play-games plug-in stand-in: authenticate() signs in at once and raises GPGManager.authenticationSucceededEvent;
// every call is reported to the host as a "service" line.
using System;
using UnityEngine;

public enum GPGToastPlacement { Top }

public enum GPGLeaderboardTimeScope { AllTime }

public static class GPGManager {
	public static event Action<string> authenticationSucceededEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId) {
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
	}
}

public static class PlayGameServices {
	public static bool signedIn;

	public static void enableDebugLog(bool shouldEnable) {
		Engine.Emit("service", "call", "enableDebugLog", "on", shouldEnable);
	}

	/// <summary>
	/// Only the client id is reported; the three flags are ignored and change nothing in this stub.
	/// </summary>
	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseWhileShowingFullScreenViews) {
		Engine.Emit("service", "call", "init", "id", clientId);
	}

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) {
		Engine.Emit("service", "call", "setAchievementToastSettings", "placement", placement, "offset", offset);
	}

	public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) {
		Engine.Emit("service", "call", "setWelcomeBackToastSettings", "placement", placement, "offset", offset);
	}

	public static bool isSignedIn() {
		return signedIn;
	}

	public static void authenticate() {
		Engine.Emit("service", "call", "authenticate");
		signedIn = true;
		// Handlers always get the fixed id "player", and sign-in never fails here, unlike the real
		// service.
		GPGManager.RaiseAuthenticationSucceeded("player");
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope) {
		Engine.Emit("service", "call", "showLeaderboard", "id", leaderboardId, "scope", scope);
	}

	public static void showAchievements() {
		Engine.Emit("service", "call", "showAchievements");
	}

	public static void unlockAchievement(string achievementId, bool showNotification) {
		Engine.Emit("service", "call", "unlockAchievement", "id", achievementId, "toast", showNotification);
	}

	public static void submitScore(string leaderboardId, long score) {
		Engine.Emit("service", "call", "submitScore", "id", leaderboardId, "score", score);
	}
}
