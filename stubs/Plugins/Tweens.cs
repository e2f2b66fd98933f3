// NGUI-style tween stand-ins: UITweener base, TweenPosition, TweenAlpha. They run on unscaled time in Update (they keep running while the game is paused).
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public int tweenGroup = 0;
	float factor = 0f;
	float dir = 1f;

	float amountPerDelta { get { return dir * (duration > 0f ? 1f / duration : 1000f); } }

	protected void Update() {
		factor += amountPerDelta * Time.unscaledDeltaTime;
		if (style == Style.Loop) {
			if (factor > 1f) factor -= MathF.Floor(factor);
		} else if (style == Style.PingPong) {
			if (factor > 1f) { factor = 1f - (factor - MathF.Floor(factor)); dir = -dir; }
			else if (factor < 0f) { factor = -factor; factor -= MathF.Floor(factor); dir = -dir; }
		}
		// A Once tween that passes either end is clamped, sampled as finished and disabled; no
		// finish callback or event-receiver message is sent, unlike NGUI's tweener.
		if (style == Style.Once && (factor > 1f || factor < 0f)) {
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			enabled = false;
		} else Sample(factor, false);
	}

	void Sample(float f, bool isFinished) {
		float v = Mathf.Clamp01(f);
		if (method == Method.EaseIn) v = 1f - MathF.Sin(0.5f * MathF.PI * (1f - v));
		else if (method == Method.EaseOut) v = MathF.Sin(0.5f * MathF.PI * v);
		else if (method == Method.EaseInOut) v = v - MathF.Sin(v * 2f * MathF.PI) / (2f * MathF.PI);
		OnUpdate(v, isFinished);
	}

	public void Play(bool forward) {
		dir = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void Reset() {
		factor = dir < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f, bool isFinished) {
		transform.localPosition = from * (1f - f) + to * f;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f, bool isFinished) {
		float a = from + (to - from) * f;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = a;
	}
}
