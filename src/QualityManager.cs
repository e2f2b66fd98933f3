/*
 * A persistent singleton that holds the chosen graphics quality. On Start it reads the stored
 * "Quality" value and applies it to Unity's quality settings, and other code reads CurrentQuality
 * through Instance.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {

	public enum Quality
	{
		Low,
		High
	}

	private Quality qualityLevel;

	private static QualityManager instance;
	public static QualityManager Instance 
	{
		get { return instance; }
	}

	public Quality CurrentQuality
	{
		get { return qualityLevel; }
		set { qualityLevel = value; }
	}

	void Awake() 
	{  
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);	
		// Instance stays null until this Awake has run. A second copy in a later scene would
		// replace the reference.
		instance = this;
	}

	void Start() 
	{
		Debug.Log("Running on: " + SystemInfo.deviceName + ", " + SystemInfo.deviceModel + ", " + SystemInfo.deviceType);
		detectAndroid();
		// The enum value is used as the quality index (Low = 0, High = 1), so the project's first
		// two quality levels must be ordered to match. Passing false skips applying expensive
		// changes.
		QualitySettings.SetQualityLevel((int)qualityLevel, false);
		Debug.Log("Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
	}

	void detectIPhone() 
	{
		qualityLevel = Quality.High;
	}
	
	void detectAndroid() 
	{
		// Only a stored 0 maps to Low, and every other value maps to High.
		if(DataFile.Instance.LoadIntValue("Quality") == 0)
		{
			qualityLevel = Quality.Low;
		} else {
			qualityLevel = Quality.High;
		}
	}
}
