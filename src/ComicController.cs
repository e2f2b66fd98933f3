/*
 * Plays a comic made of pages. StartComic hides MenuUI and collects the named comic's pages. After
 * that, each Next either fades in the current page's next panel or, once its panels run out,
 * slides that page out and the following page in. Page slide tweens are built once per comic,
 * while panel fade tweens are built each time a page is entered. After the last page, EndComic
 * restores the menu, sends ComicEnded and destroys the comic object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ComicController : MonoBehaviour
{
	/// <summary>
	/// One slide tween per page, in child order, each starting from x = 900.
	/// </summary>
	public List<TweenPosition> comicElements = new List<TweenPosition>();

	/// <summary>
	/// Index of the page on screen; it is -1 until the first Next.
	/// </summary>
	private int backgroundIdx = -1;

	private GameObject menuObject;

	private List<TweenAlpha> elements = new List<TweenAlpha>();

	/// <summary>
	/// Next panel to fade in; the starting value of -1 makes the first Next take the page branch.
	/// </summary>
	private int elementsIdx = -1;
	
	/// <summary>
	/// Set for 0.5 s after each accepted Next, so taps made during a tween are ignored.
	/// </summary>
	private bool delay;
	/// <summary>
	/// Lets only the first EndComic do its work once the pages are used up.
	/// </summary>
	private bool ended;
	
	public void StartComic(string map)
	{
		menuObject = GameObject.Find("MenuUI");
		menuObject.SetActive(false);
		
		GetComicElements(map);
		Next();
		ended = false;
	}
	
	private void GetComicElements(string cityName)
	{
		// Find returns null when no child has that name, and the comic then has no pages.
		Transform comic = transform.GetChild(0).GetChild(0).Find(cityName);
		if(comic != null)
		{
			for(int i = 0; i < comic.transform.childCount; i++)
			{
				TweenPosition pageTween = comic.transform.GetChild(i).gameObject.AddComponent<TweenPosition>();
                // Kept disabled so it does not run before Next plays it.
                pageTween.enabled = false;
				pageTween.duration = 0.5f;
				pageTween.method = UITweener.Method.EaseOut;
				pageTween.from = new Vector3(900,0,0);
				comicElements.Add(pageTween);
			}
		}
	}
	
	
	private IEnumerator DelayInput()
	{
		delay = true;
		yield return new WaitForSeconds(0.5f);
		delay = false;
	}
	
	private void Next()
	{
		if(delay)
			return;
		StartCoroutine(DelayInput());
		
		
		// Example with two panels on page 0: call 1 enters page 0, calls 2 and 3 fade in panels 0
		// and 1, and call 4 finds index 2 out of range, so page 0 slides out and page 1 slides in.
		if(elementsIdx >= 0 && elementsIdx < elements.Count && elementsIdx < elements.Count)
		{	
			elements[elementsIdx].Play(true);
			elementsIdx ++;
		}
		else
		{
			if(backgroundIdx >= 0 && backgroundIdx < comicElements.Count)
			{				
				comicElements[backgroundIdx].from = new Vector3(0,0,0);
				comicElements[backgroundIdx].to = new Vector3(-900,0,0);
                comicElements[backgroundIdx].enabled = true;	
				comicElements[backgroundIdx].Reset();				
				comicElements[backgroundIdx].Play(true);			
			}
			
			backgroundIdx ++;
			elements.Clear();
			elementsIdx = 0;
			if(backgroundIdx < comicElements.Count)
			{
				
				for(int i = 0; i < comicElements[backgroundIdx].transform.childCount; i++)
				{
					// The child named background1 is skipped, so it gets no fade and is shown with
					// the page.
					if(comicElements[backgroundIdx].transform.GetChild(i).name == "background1")
						continue;
					TweenAlpha panelTween = comicElements[backgroundIdx].transform.GetChild(i).gameObject.AddComponent<TweenAlpha>();
                    panelTween.enabled = false;
					panelTween.duration = 0.5f;
					panelTween.method = UITweener.Method.EaseOut;
					panelTween.from = 0;
					elements.Add(panelTween);
				}
				// Panels fade in by name order, which is character by character, so panel10 comes
				// before panel2.
				elements.Sort(delegate(TweenAlpha  a,TweenAlpha b)
				            { return a.name.CompareTo(b.name); });
				comicElements[backgroundIdx].gameObject.SetActive(true);
				comicElements[backgroundIdx].Play(true);
			}
			else
			{
				StartCoroutine(EndComic());
				// This is set after EndComic has already passed its check, so that first run
				// continues, while any later Next starts an EndComic that exits at once.
				ended = true;
			}	
		}	
	}
	
	private IEnumerator EndComic()
	{
		if(ended)
			yield break;
		
		yield return null;
		
		// backgroundIdx already points one past the last page, so the page to slide out is the
		// previous one; a comic without pages has none.
		if(backgroundIdx > 0)
		{
		comicElements[backgroundIdx-1].from = new Vector3(0,0,0);
		comicElements[backgroundIdx-1].to = new Vector3(-900,0,0);
        comicElements[backgroundIdx - 1].enabled = true;	
		comicElements[backgroundIdx-1].Reset();				
		comicElements[backgroundIdx-1].Play(true);
		}
		
		
		// Waits out the 0.5 s slide before the menu returns.
		yield return new WaitForSeconds(0.5f);
		menuObject.SetActive(true);
		
		Transform menuTransform = GameObject.Find("Menu_startowe").transform.parent;
		
		for(int i=0; i<menuTransform.childCount; i++)
		{
			if(menuTransform.GetChild(i).name == "SlicedSprite (tlo_gradient)")
			{
				menuTransform.GetChild(i).gameObject.SetActive(false);
			}
		}
			
		GameObject.Find("Menu_startowe").SendMessage("ComicEnded");
		yield return new WaitForSeconds(1.0f);
		
		gameObject.SetActive(false);
		Destroy(gameObject);	
	}
}
