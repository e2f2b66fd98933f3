// Maps an achievement id string (Achievements.a*) to the popup's icon index; -1 for an unknown id.
public static class HeyZap
{
	/// <summary>
	/// The position in this array is the returned index, so aThreeWaves gives 0 and aFiveWaves
	/// gives 1; reordering or inserting entries changes the index of every id after that point.
	/// </summary>
	static readonly string[] ids = {
		Achievements.aThreeWaves, Achievements.aFiveWaves, Achievements.aTenWaves, Achievements.aFifteenWaves,
		Achievements.aCatchedTimeLTFive, Achievements.aCatchedTimeLTFour, Achievements.aCatchedTimeLTThree,
		Achievements.aPointsMultiplierFour, Achievements.aPointsMultiplierSix, Achievements.aPointsMultiplierEight,
		Achievements.aAmountOfTimePlayed, Achievements.aThievesCatchedInMiami, Achievements.aThievesCatchedInNewYork,
		Achievements.aThievesCatchedInLosAngeles, Achievements.aThievesCatchedSummary, Achievements.aPointsInMiami,
		Achievements.aPointsInNewYork, Achievements.aPointsInLosAngeles, Achievements.aPointsSummaryFive,
		Achievements.aPointsSummaryTen };

	public static int getIdFromAchievementName(string name)
	{
		// Matches by string equality and returns the first match, so an id listed twice always
		// gets its earlier index; any other string gives -1.
		return System.Array.IndexOf(ids, name);
	}
}
