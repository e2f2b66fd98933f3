// NGUI-style button stand-ins: UIButtonMessage, UIButtonTween, UIButtonSound. The host presses a button by calling OnClick() on it
// (or SendMessage("OnClick") to the object, which reaches all three); a disabled component ignores the click.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	public void OnClick() {
		if (enabled) Send();
	}

	public void Send() {
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject);
	}
}

public class UIButtonTween : MonoBehaviour {
	public GameObject tweenTarget;
	public int tweenGroup = 0;

	public void OnClick() {
		if (enabled) Play(true);
	}

	public void Play(bool forward) {
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!go.activeInHierarchy) return;
		foreach (UITweener tw in go.GetComponents<UITweener>())
			if (tw.tweenGroup == tweenGroup) tw.Play(forward);
	}
}

public class UIButtonSound : MonoBehaviour {
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	public void OnClick() {
		if (enabled) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
