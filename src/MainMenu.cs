/*
 * Runs the main menu. On start it shows saved Facebook and full-version state and picks the Play
 * Games icon from the sign-in state. It also handles button messages and the Escape key. The
 * processing flag stops two links from opening at once. isInMain and backElement decide whether
 * Escape quits the app or replays a panel's back button, and backInput debounces Escape.
 */
using UnityEngine;
using System.Collections;
 
public class MainMenu : MonoBehaviour {


	//### REFERENCES TO OTHER OBJECTS ####
	public WeldedexNews jujuNews;
	/// <summary>
	/// Shown in place of buyFull once the full version is owned.
	/// </summary>
	public GameObject shop;
	public GameObject buyFull;
	
	//### STATE VARIABLES ####
	
	private bool leftApp = false;
	/// <summary>
	/// Set by the link buttons and cleared by OpenWebsite after 1 s, so repeated taps open one
	/// link.
	/// </summary>
	private bool processing = false;
	
	// FACEBOOK VARIABLES
	public UISprite fbLike;
	public UISprite facebook;
	/// <summary>
	/// Marks that the page was opened; the next focus change reads it and then clears it.
	/// </summary>
	private bool fbClicked;
	
	/// <summary>
	/// True on the main screen, where Escape saves and quits instead of going back.
	/// </summary>
	private bool isInMain;
	/// <summary>
	/// Button whose tweens, sounds and messages Escape replays; MenuIn clears it.
	/// </summary>
	private GameObject backElement;

    public GameObject achievementsObject;
    /// <summary>
    /// Blocks Escape handling while a back action runs and for a short time after a panel opens.
    /// </summary>
    private bool backInput = false;

    public UISprite gcIcon;

	
	/////////////////////////////////
	//STATE AND INITIALIZE META
	/////////////////////////////////
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		if(DataFile.Instance.FacebookLikeClicked)
		{
			facebook.enabled = true;
			fbLike.enabled = false;
		}

		if(DataFile.Instance.IsFullVersion)
		{
			buyFull.SetActive(false);
			shop.SetActive(true);
		}	
		
		isInMain = true;

        if (GameServices.IsLoggedIn())
        {
            gcIcon.spriteName = "gs_leaderboard";
            achievementsObject.SetActive(true);
        }
        else
        {
            gcIcon.spriteName = "gs_login";
            achievementsObject.SetActive(false);
        }
	}

    void OnEnable()
    {
        // The handler is attached only while the menu is enabled and removed in OnDisable, so the
        // static event keeps no handler on a disabled menu.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
    }

    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
    }

    private void authenticationSucceededEvent(string param )
    {
        gcIcon.spriteName = "gs_leaderboard";
        achievementsObject.SetActive(true);
    }
		
	

	////////////////////////////
	//		BUTTONS CALLS
	////////////////////////////

	private void Facebook()
	{
		// With the fake flag set, 2000 XP is added on every press, without opening the page or
		// marking the like as done.
		if(!SiSProperties.Instance.getFakeXpForFb)
		{
			fbClicked = true;
			Application.OpenURL("http://www.facebook.com/pages/ExampleStudio/100000000000000");
		}
		else
		{
			DataFile.Instance.XpPoints += 2000;
		}
	}
	
	
	/// <summary>
	/// This runs on both focus loss and gain, so the reward comes on the first change after the
	/// click, and only once, because FacebookLikeClicked is saved.
	/// </summary>
	private void OnApplicationFocus( bool focus )
	{
		if( fbClicked && !DataFile.Instance.FacebookLikeClicked )
		{
			DataFile.Instance.FacebookLikeClicked = true;
			DataFile.Instance.XpPoints += 1000;
			facebook.enabled = true;
			fbLike.enabled = false;
		}
		
		fbClicked = false;
	}
	
	private void WeldedexNews() 
	{		
		if( !processing )
		{
			processing = true;
			StartCoroutine( OpenWebsite("http://studio.example/news/") );
            // The news badge stores the value it has seen and stops blinking.
            jujuNews.SendMessage("NewsClicked");
		}
	}

    private void GameCenter()
    {
        GameServices.OpenLeaderboard();
    }

    private void Achievements()
    {
        Debug.Log("Achievements");
        GameServices.ShowAchievements();
    }
	
	private void MoreGames() 
	{
		if( !processing )
		{
			processing = true;
			StartCoroutine( OpenWebsite("market://search?q=pub:Example+Studio")  );
		}
	}
	
	private IEnumerator OpenWebsite( string url )
	{
		// the message must be sent for the 'ui sound' to be played
		yield return null;
		
		Application.OpenURL( url );
		
		// wait for the possible proccessing
		yield return new WaitForSeconds(1f);
	
		if( leftApp )
		{
			leftApp = false;
		}
		// Cleared 1 s after the URL opens, which allows the next link.
		processing = false;
	}

	
	

		
	
	private void UnlockFull()
	{
		buyFull.SetActive( false );
		shop.SetActive( true );
		// Saves AdsDisabled = 1 before the placements are refreshed.
		DataFile.Instance.SaveIntValue("AdsDisabled", 1);
		AdsManager.HideBanner();
		UpdateVisibleElements();
	}
	
	
	private void UpdateVisibleElements()
	{
		// update ads button
		AdsGuiPlacement[] adsPlacement = GameObject.Find("MenuUI").GetComponentsInChildren<AdsGuiPlacement>();
		foreach( AdsGuiPlacement placement in adsPlacement )
		{
			// Reruns Start on each AdsGuiPlacement under MenuUI, so each one sets itself up again
			// after the change.
			placement.SendMessage("Start");
		}
		
		// play movement
		TweenPosition[] tps = GameObject.Find("wjazd z lewej").GetComponents<TweenPosition>();
		foreach( TweenPosition tp in tps )
		{
			// Only the first tween in group 1 on each object plays, because break stops the
			// search.
			if( tp.tweenGroup == 1 )
			{
				tp.Play(true);
				break;
			}
		}
		
		// play movement
		tps = GameObject.Find("wjazd z prawej").GetComponents<TweenPosition>();
		foreach( TweenPosition tp in tps )
		{
			if( tp.tweenGroup == 1 )
			{
				tp.Play(true);
				break;
			}
		}
	}
	
		
	private void MainLeft()
	{
		isInMain = false;
	}
	
	private void MenuIn()
	{
		isInMain = true;
		// Clears the target so Escape on the main screen quits instead of replaying an old panel's
		// button.
		backElement = null;
	}
	
	public void SetBackObject(GameObject back)
	{
		backElement = back;
        // Escape is blocked for at least 1 s and until the key is released, so the press that
        // opened the panel is not read as back.
        StartCoroutine(DelayKey());
	}
	
	private void Update()
	{
		// GetKey stays true while the key is held, and backInput lets each press start only one
		// ProceedBackInput.
		if(Input.GetKey(KeyCode.Escape) && !backInput)
		{
            StartCoroutine(ProceedBackInput());
		}
	}

    private IEnumerator DelayKey()
    {
        backInput = true;
        yield return new WaitForSeconds(1.0f);
		while(Input.GetKey(KeyCode.Escape))
			yield return null;
        backInput = false;
    }
	
	private IEnumerator ProceedBackInput()
	{
		backInput = true;
		
		yield return null;
		
		if(isInMain)
		{
			// Progress is saved before quitting.
			DataFile.Instance.Save();
			Application.Quit();
			yield break;
		}
		
		if(backElement != null)
		{
			// Replaying the button's tweens, sounds and Send messages acts like a tap on the back
			// button.
			UIButtonTween[] tps = backElement.GetComponents<UIButtonTween>();
			foreach(UIButtonTween tp in tps)
			{
				tp.Play(true);	
			}
			
			
			
			UIButtonSound[] bss = backElement.GetComponents<UIButtonSound>();
			foreach(UIButtonSound bs in bss)
			{
				NGUITools.PlaySound(bs.audioClip, bs.volume, bs.pitch);
			}
			
			
			
			UIButtonMessage[] bms = backElement.GetComponents<UIButtonMessage>();
			foreach(UIButtonMessage bm in bms)
			{
				bm.SendMessage("Send");
			}
		}
		
        

       // Holds the block for 0.5 s and until Escape is released.
       yield return new WaitForSeconds(0.5f);

		while(Input.GetKey(KeyCode.Escape))
			yield return null;
		
		backInput = false;
	}
}
