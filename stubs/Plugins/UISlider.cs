// NGUI-style slider stand-in: keeps a 0..1 value and tells its receiver when the value changes (the host sets sliderValue to move it).
using UnityEngine;

public class UISlider : MonoBehaviour {
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float rawValue = 1f;

	public float sliderValue {
		get { return rawValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (v < 0.001f) v = 0f;
			if (v == rawValue) return;
			rawValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, v);
		}
	}
}
