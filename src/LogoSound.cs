/*
 * Plays slideInSound once through the main camera's audio, half a second after start.
 */
using UnityEngine;
using System.Collections;

public class LogoSound : MonoBehaviour
{
	public AudioClip slideInSound;
	
	void Start()
	{
		StartCoroutine(PlayIntroSound());
	}
	
	private IEnumerator PlayIntroSound()
	{
		yield return new WaitForSeconds(0.5f);
		
		Camera.main.audio.PlayOneShot(slideInSound);
	}
}
