// Maps an achievement id string to the popup's index. Behaviour comes with its own issue.
public static class HeyZap
{
	public static int getIdFromAchievementName(string name)
	{
		return 0;
	}
}
