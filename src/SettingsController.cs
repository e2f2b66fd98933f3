/*
 * Shows and cycles the settings stored in DataFile: control scheme, quality, vibration and
 * sensitivity. Each Change method updates DataFile first and then calls its Set method, which
 * refreshes the label and applies the value. SetSettings refreshes all of them.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour 
{
	public UILabel scheme;
	public UILabel vibration;
	public UILabel quality;
	public UISlider slider;
	
	private void SetSettings()
	{
		SetScheme();
		SetQuality();
		SetVibration();
		SetSlider();
	}
	
	private void SetQuality()
	{
		// Only the quality label may be missing; the other labels are used without a check.
		if( quality == null )
			return;
		
		// Any value other than 0 shows and applies High.
		if( DataFile.Instance.Quality == 0 )
		{
			quality.text = "Low";
			QualityManager.Instance.CurrentQuality = QualityManager.Quality.Low;
		}
		else
		{
			quality.text = "High";
			QualityManager.Instance.CurrentQuality = QualityManager.Quality.High;
		}
	}
	
	private void SetVibration()
	{
		if( DataFile.Instance.Vibration )
		{
			vibration.text = "On";
		}
		else
		{
			vibration.text = "Off";
		}
	}
	
	// Scheme menu
	private void SetScheme()
	{
		// Outside the menu scene, HeliControl's PlayerController is told to set up its controls,
		// both before and after the label changes.
		if(Application.loadedLevelName != "menu")
		{
			GameObject.Find("HeliControl").GetComponent<PlayerController>().SetUpControls();
		}
		
		switch( DataFile.Instance.ControlScheme )
		{
			case 0:
				scheme.text = "Accelerometer";
			break;
			case 1:
				scheme.text = "Left Stick";
			break;
			case 2:
				scheme.text = "Right Stick";
			break;
            // An out-of-range scheme leaves the previous label text.
            default:
            break;
		}
		
		if(Application.loadedLevelName != "menu")
		{
			GameObject.Find("HeliControl").GetComponent<PlayerController>().SetUpControls();
		}
	}
	
	private void SetSlider()
	{
		// Scheme 0 uses AccelSensitivity, while schemes 1 and 2 share JoySensitivity.
		if( DataFile.Instance.ControlScheme == 0 )
		{
			slider.sliderValue = DataFile.Instance.AccelSensitivity;
		}
		else
		{
			slider.sliderValue = DataFile.Instance.JoySensitivity;
			GameObject go = GameObject.Find("HeliControl");
			// HeliControl can be absent, as in the menu, so it is checked before use.
			if( go != null )
			{
				go.GetComponent<PlayerController>().currentJoy.UpdateSensitivity();	
			}
			
		}
	}
	
	private void ChangeScheme()
	{
		// Cycles 0, 1, 2 and back to 0; for example, 2 + 1 = 3 and 3 % 3 = 0. SetSlider then
		// switches to the new scheme's sensitivity.
		DataFile.Instance.ControlScheme = (DataFile.Instance.ControlScheme+1)%3;
		SetScheme();
		SetSlider();
	}
	
	private void ChangeQuality()
	{
		DataFile.Instance.Quality = (DataFile.Instance.Quality+1)%2;
		SetQuality();
	}
	
	private void ChangeVibration()
	{
		DataFile.Instance.Vibration = !DataFile.Instance.Vibration;
		SetVibration();
	}
	
	private void ChangeSensitivity()
	{
		if( DataFile.Instance.ControlScheme == 0 )
		{
			// The slider value is written to the active scheme's field and then shown again.
			DataFile.Instance.AccelSensitivity = slider.sliderValue;
		}
		else
		{
			DataFile.Instance.JoySensitivity = slider.sliderValue;
		}
		
		SetSlider();
	}
}
