/*
 * Downloads a number and compares it with the value saved under JNValue. If the two differ, the
 * sprite blinks by fading its alpha back and forth. NewsClicked saves the new number, stops the
 * blink and restores full alpha.
 */
using UnityEngine;
using System.Collections;

public class WeldedexNews : MonoBehaviour 
{
	private int newsCurrent;
	private int newsNew;
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine( DownloadWeldedexNews() );
	}
		
	private void NewsClicked() 
	{		
		// If the download has not finished, newsNew is still 0, and 0 is saved.
		DataFile.Instance.SaveIntValue("JNValue", newsNew );
		// Destroy TweenAlpha
		TweenAlpha tw = gameObject.GetComponent<TweenAlpha>();
		if( tw )
		{
			Destroy(tw);
			Color col = gameObject.GetComponent<UISprite>().color;
			col.a = 1;
			gameObject.GetComponent<UISprite>().color = col;	
		}
	}
	
	private IEnumerator DownloadWeldedexNews()
	{
		yield return null;
		
		WWW website = new WWW("http://studio.example/News/new.txt");
		
		// Polls once a second until the download finishes or reports an error.
		while( !website.isDone && website.error == null )
		{
			yield return new WaitForSeconds(1f);
		}

		// check for internet and check if press has been clicked
		if( website.error == null )
		{
			newsCurrent = DataFile.Instance.LoadIntValue("JNValue");
			newsNew = int.Parse(website.text);
	
			// Any change, up or down, starts the blink.
			if(newsNew != newsCurrent)
			{
				// press on / press off
				TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
				alpha.style = UITweener.Style.PingPong;
				alpha.from = 1;
				alpha.to = 0;
				alpha.Play(true);
			} 
		}
	}
}
