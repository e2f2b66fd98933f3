// Touch-UI-toolkit stand-in: a rotary knob (plain object, not a component) and its edge offsets. Its value is a fraction in [0,1)
// that wraps; the host turns the latest knob with UIKnob.current.Turn(amount) (positive = clockwise, value grows).
using System;
using UnityEngine;

public struct UIEdgeOffsets {
	public int top, left, bottom, right;

	public UIEdgeOffsets(int all) { top = left = bottom = right = all; }
}

public class UIKnob {
	public static UIKnob current;

	public Vector3 scale = new Vector3(1f, 1f, 1f);
	public bool continuous;
	public bool highlighted;
	public UIEdgeOffsets normalTouchOffsets;
	public UIEdgeOffsets highlightedTouchOffsets;
	public event Action<UIKnob, float> onKnobChanged;
	float _value;

	public float value {
		get { return _value; }
		set { _value = value - MathF.Floor(value); }
	}

	public static UIKnob create(string filename, string highlightedFilename, int xPos, int yPos) {
		current = new UIKnob();
		return current;
	}

	public void positionFromTopLeft(float percentFromTop, float percentFromLeft) {
	}

	public void Turn(float amount) {
		highlighted = true;
		value = _value + amount;
		if (onKnobChanged != null) onKnobChanged(this, _value);
	}
}
