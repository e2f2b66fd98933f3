/*
 * Draws a slider bound to MissionTrigger.id over 0 to 9, with a box showing the value one-based;
 * an id of 4 shows 5.
 */
using UnityEngine;

public class MissionSelection : MonoBehaviour
{
	
	int hSliderValue = 1;
	
	void OnGUI()
	{
		hSliderValue = MissionTrigger.id;
		hSliderValue = (int)GUI.HorizontalSlider(new Rect(25, 25, UnityEngine.Screen.width - 50, 100), hSliderValue, 0, 9);

		GUI.Box(new Rect(UnityEngine.Screen.width - 50, 125, 50, 20), (hSliderValue+1).ToString());
		
		MissionTrigger.id = hSliderValue;
	}

}
