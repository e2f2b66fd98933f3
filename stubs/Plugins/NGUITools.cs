// NGUI-style helper stand-in: PlaySound reports the clip to the host.
using UnityEngine;

public static class NGUITools {
	public static void PlaySound(AudioClip clip, float volume, float pitch) {
		if (clip == null || volume <= 0.01f) return;
		Engine.Emit("sound", "clip", clip.name, "volume", volume, "pitch", pitch);
	}
}
