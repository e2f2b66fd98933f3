using UnityEngine;

// Saved settings and progress, kept in PlayerPrefs under plain keys that other scripts also read
// straight from PlayerPrefs ("AdsDisabled", "EverythingUnlocked", "Quality").
public sealed class DataFile
{
	private static DataFile _instance = null;

	public static DataFile Instance
	{
		get
		{
			if (_instance == null)
				_instance = new DataFile();
			return _instance;
		}
	}

	public bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	// A missing key reads 0.
	public int LoadIntValue(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public void SaveIntValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public float LoadFloatValue(string key)
	{
		return PlayerPrefs.GetFloat(key, 0f);
	}

	public void SaveFloatValue(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public string LoadStringValue(string key)
	{
		return PlayerPrefs.GetString(key, "");
	}

	public void SaveStringValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public void Save()
	{
		PlayerPrefs.Save();
	}

	// Flags are ints 1/0; a missing key gives the default.
	private bool LoadBool(string key, bool def)
	{
		return HasKey(key) ? LoadIntValue(key) == 1 : def;
	}

	private void SaveBool(string key, bool value)
	{
		SaveIntValue(key, value ? 1 : 0);
	}

	public int XpPoints
	{
		get { return LoadIntValue("XpPoints"); }
		set { SaveIntValue("XpPoints", value); }
	}

	public bool XpGain
	{
		get { return LoadBool("XpGain", false); }
	}

	// 0 accelerometer, 1 left stick (dual), 2 right stick (single).
	public int ControlScheme
	{
		get { return LoadIntValue("ControlScheme"); }
		set { SaveIntValue("ControlScheme", value); }
	}

	// 0 Low, 1 High; QualityManager reads the same key.
	public int Quality
	{
		get { return LoadIntValue("Quality"); }
		set { SaveIntValue("Quality", value); }
	}

	public bool Vibration
	{
		get { return LoadBool("Vibration", true); }
		set { SaveBool("Vibration", value); }
	}

	// Slider values 0..1, mid slider until set.
	public float AccelSensitivity
	{
		get { return PlayerPrefs.GetFloat("AccelSensitivity", 0.5f); }
		set { SaveFloatValue("AccelSensitivity", value); }
	}

	public float JoySensitivity
	{
		get { return PlayerPrefs.GetFloat("JoySensitivity", 0.5f); }
		set { SaveFloatValue("JoySensitivity", value); }
	}

	public int ChopperModel
	{
		get { return LoadIntValue("ChopperModel"); }
		set { SaveIntValue("ChopperModel", value); }
	}

	// Upgrade levels: 0 none, n uses entry n-1 of the SiSProperties list.
	public int ChopperUpgrade
	{
		get { return LoadIntValue("ChopperUpgrade"); }
	}

	public int SightUpgrade
	{
		get { return LoadIntValue("SightUpgrade"); }
	}

	public int PoliceUpgrade
	{
		get { return LoadIntValue("PoliceUpgrade"); }
	}

	public bool Nightwolf
	{
		get { return LoadBool("Nightwolf", false); }
	}

	public bool AC_130
	{
		get { return LoadBool("AC_130", false); }
		set { SaveBool("AC_130", value); }
	}

	// The full version is the "AdsDisabled" flag that MainMenu.UnlockFull writes.
	public bool IsFullVersion
	{
		get { return LoadIntValue("AdsDisabled") == 1; }
	}

	public bool EverythingUnlocked
	{
		get { return LoadBool("EverythingUnlocked", false); }
	}

	public bool WatchedTutorial
	{
		get { return LoadBool("WatchedTutorial", false); }
		set { SaveBool("WatchedTutorial", value); }
	}

	public bool FacebookLikeClicked
	{
		get { return LoadBool("FacebookLikeClicked", false); }
		set { SaveBool("FacebookLikeClicked", value); }
	}
}
