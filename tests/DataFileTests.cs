using System.IO;
using UnityEngine;
using Xunit;

// DataFile keeps its values in PlayerPrefs under the raw keys other scripts read; they survive a
// reload of the PlayerPrefs file, and missing keys read 0.
[Collection("Engine")]
public class DataFileTests
{
	[Fact]
	public void ValuesAndRawKeysSurviveReload()
	{
		string file = Path.Combine(Path.GetTempPath(), "datafile-test-" + System.Guid.NewGuid() + ".txt");
		PlayerPrefs.FilePath = file;
		DataFile d = DataFile.Instance;
		Assert.Equal(0, d.LoadIntValue("Miami_mission_01"));
		Assert.Equal(0, d.XpPoints);
		Assert.False(d.IsFullVersion);

		d.XpPoints = 1200;
		d.Quality = 1;
		d.SaveIntValue("EverythingUnlocked", 1);
		d.SaveIntValue("AdsDisabled", 1);
		d.SaveFloatValue("bonus_mode_03", 61.5f);
		d.SaveStringValue("Achievements_1", "a1");
		d.Save();
		PlayerPrefs.FilePath = file;
		File.Delete(file);

		Assert.Equal(1200, d.XpPoints);
		Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(1, PlayerPrefs.GetInt("EverythingUnlocked"));
		Assert.True(d.IsFullVersion);
		Assert.Equal(61.5f, d.LoadFloatValue("bonus_mode_03"));
		Assert.Equal("a1", d.LoadStringValue("Achievements_1"));
		PlayerPrefs.FilePath = null;
	}
}
