/*
 * Drives the front end through TestHost's menu scene. Fresh writes any saved-value lines to a
 * prefs file (a new temp file when none is given), resets the static sign-in flag and builds a
 * host on that file; Launch adds the two seconds start-up needs before the menu exists. Tests tap
 * objects by name, read labels, sprites and positions through Host.FindAny, and check printed host
 * lines for URL, service, ad and scene calls. A restart is a second Launch on the same file,
 * through PlayerPrefs.FilePath or t.Prefs, so saved values carry over. NewsServer answers the news
 * check on loopback through HTTP_PROXY.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The front end as a player uses it, through the host's "menu" scene.
public class MenuTests
{
	// A new run of the program with these saved values ("i\tKey\t1" lines). The host runs in this one process,
	// so what a new process starts with is cleared: the sign-in (TestHost clears the banner state).
	static TestHost Fresh(string prefs, params string[] saved)
	{
		// A null path gives each test its own new file; saved lines, in the "i\tKey\tvalue" or
		// "f\tKey\tvalue" form used below, are written before the host reads them.
		prefs = prefs ?? Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid() + ".prefs");
		if (saved.Length > 0) File.WriteAllLines(prefs, saved);
		// signedIn is static and shared by every host in this process, so without this reset a
		// sign-in from an earlier test would carry into this one.
		PlayGameServices.signedIn = false;
		return new TestHost(prefs);
	}
	static TestHost Launch(string prefs = null, params string[] saved)
	{
		var t = Fresh(prefs, saved);
		// The spinner shows at 0.9 s and the menu by 1.1 s, so two seconds lands after MenuUI is
		// built.
		t.Run("wait 2");
		return t;
	}
	/// <summary>
	/// Active reads activeSelf of objects that can be hidden, such as AchievementsButton, which
	/// GameObject.Find would not return; FindAny is used for that reason.
	/// </summary>
	static T Get<T>(string name) where T : Component { return Host.FindAny(name).GetComponent<T>(); }
	static string Text(string name) { return Get<UILabel>(name).text; }
	static bool Active(string name) { return Host.FindAny(name).activeSelf; }
	static float X(string name) { return Host.FindAny(name).transform.localPosition.x; }

	[Fact]
	public void StartUpShowsTheSpinnerThenTheMenuAndStartsTheServices()
	{
		// Quality 1 is expected to log "Quality: High" and aWavesCompleted 4 reaches
		// Achievements.wavesCompleted.
		using var t = Fresh(null, "i\tQuality\t1", "i\taWavesCompleted\t4");
		// At 0.9 s the spinner and logo sound are printed and MenuUI does not exist yet; 0.2 s
		// later it does and LoadingCamera is gone.
		t.Run("wait 0.9", "gui");
		Assert.True(t.Printed("loading_indicator"));
		Assert.True(t.Printed("sound op=oneshot clip=logo_slide_in"));
		Assert.Null(GameObject.Find("MenuUI"));
		t.Run("wait 0.2");
		Assert.NotNull(GameObject.Find("MenuUI"));
		Assert.Equal("Main Camera", Camera.main.name);
		Assert.Null(GameObject.Find("LoadingCamera"));
		Assert.True(t.Printed("log msg=\"Quality: High\""));
		Assert.Equal(4, Achievements.Instance.wavesCompleted);
		Assert.True(t.Printed("service call=init"));
		Assert.True(t.Printed("ad call=createBanner"));
		Assert.True(t.Printed("ad call=refreshAd"));
	}

	[Fact]
	public void MainButtonsOpenPagesRewardFacebookOnceAndSignIn()
	{
		using var t = Launch();
		// A Facebook tap followed by losing and regaining focus counts as a visit; doing it twice
		// still totals 1000 XP, and the like sprite gives way to the plain one.
		t.Run("tap Facebook", "focus off", "focus on", "tap Facebook", "focus off", "focus on");
		Assert.Equal(1000, DataFile.Instance.XpPoints);
		Assert.True(Get<UISprite>("FacebookSprite").enabled);
		Assert.False(Get<UISprite>("LikeSprite").enabled);
		t.Run("tap News", "wait 1.1", "tap MoreGames", "wait 0.1");
		Assert.True(t.Printed("url url=http://www.facebook.com/"));
		Assert.True(t.Printed("url url=http://studio.example/news/"));
		Assert.True(t.Printed("url url=\"market://search?q=pub:Example+Studio\""));
		Assert.False(Active("AchievementsButton"));
		// AchievementsButton stays hidden until the first Leaderboard tap authenticates and
		// switches the sprite to gs_leaderboard; a second tap then shows the leaderboard.
		t.Run("tap Leaderboard");
		Assert.True(t.Printed("service call=authenticate"));
		Assert.Equal("gs_leaderboard", Get<UISprite>("Leaderboard").spriteName);
		Assert.True(Active("AchievementsButton"));
		t.Run("tap Leaderboard", "tap AchievementsButton");
		Assert.True(t.Printed("service call=showLeaderboard"));
		Assert.True(t.Printed("service call=showAchievements"));
	}

	[Fact]
	public void BackKeyWaitsASecondThenReplaysTheScreensBackAndQuitsOnTheMainScreen()
	{
		using var t = Launch();
		// An escape right after the Settings tap does nothing: a second later the settings screen
		// is still at x 0.
		t.Run("tap Settings", "key escape", "wait 1");
		Assert.Equal(0f, X("SettingsScreen"));
		// The next escape slides settings out to x 960 and brings Menu_startowe back to 0.
		t.Run("key escape", "wait 1");
		Assert.Equal(960f, X("SettingsScreen"));
		Assert.Equal(0f, X("Menu_startowe"));
		Assert.False(Engine.QuitRequested);
		// Escape on the main screen requests quit and writes the prefs, so the XP set just before
		// appears in the file.
		DataFile.Instance.XpPoints = 5;
		t.Run("key escape", "wait 0.1");
		Assert.True(Engine.QuitRequested);
		Assert.Contains("XpPoints\t5", File.ReadAllText(t.Prefs));
	}

	// The news URL's name reaches a server on this machine through HTTP_PROXY.
	sealed class NewsServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the OS choose a free port; LocalEndpoint then gives the address and port
		/// HTTP_PROXY points to.
		/// </summary>
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		/// <summary>
		/// Set after each reply, so the test can block until the menu's request has been answered.
		/// </summary>
		public readonly AutoResetEvent Served = new AutoResetEvent(false);
		/// <summary>
		/// Request keeps the first line of the latest request; the test sets Body and Status before
		/// each launch and every reply uses them.
		/// </summary>
		public string Request, Body;
		public int Status;

		public NewsServer()
		{
			listener.Start();
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://" + listener.LocalEndpoint);
			// A background thread does not keep the test process alive.
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try
			{
				// Connections are served one at a time until listener.Stop in Dispose makes
				// AcceptTcpClient throw and the catch ends the thread.
				while (true)
					using (var c = listener.AcceptTcpClient())
					{
						var s = c.GetStream();
						var r = new StreamReader(s);
						Request = r.ReadLine();
						// Reads past the header lines up to the blank line that ends them.
						while (!string.IsNullOrEmpty(r.ReadLine())) { }
						// Content-Length is Body.Length, which equals the byte count for the ASCII
						// bodies used here; Connection: close ends each exchange.
						var b = Encoding.ASCII.GetBytes("HTTP/1.1 " + Status + " X\r\nContent-Length: " + Body.Length + "\r\nConnection: close\r\n\r\n" + Body);
						s.Write(b, 0, b.Length);
						Served.Set();
					}
			}
			catch { }
		}

		/// <summary>
		/// Clearing HTTP_PROXY makes later tests connect directly again.
		/// </summary>
		public void Dispose() { Environment.SetEnvironmentVariable("HTTP_PROXY", null); listener.Stop(); }
	}

	[Fact]
	public void ANewNewsNumberMakesTheButtonPulseUntilTapped()
	{
		using var server = new NewsServer();
		string prefs = null;
		// The four launches share one prefs file: saved 6 and a reply of 7 pulse; tapping saves 7,
		// so a second 7 does not; a 500 reply and a non-number body do not pulse either.
		foreach (var (body, status, pulse) in new[] { ("7", 200, true), ("7", 200, false), ("8", 500, false), ("news", 200, false) })
		{
			server.Body = body;
			server.Status = status;
			using var t = prefs == null ? Launch(null, "i\tJNValue\t6") : Launch(prefs);
			prefs = t.Prefs;
			// Waits up to 10 s for the reply, then briefly before stepping the host so the menu
			// can act on it.
			Assert.True(server.Served.WaitOne(10000));
			Thread.Sleep(200);
			t.Run("wait 1.1");
			var tween = Get<TweenAlpha>("News");
			Assert.Equal(pulse, tween != null);
			if (!pulse) continue;
			// The pulse is a PingPong TweenAlpha on the News sprite; tapping removes it, restores
			// alpha 1 and saves the number in JNValue.
			Assert.Equal(UITweener.Style.PingPong, tween.style);
			t.Run("tap News");
			Assert.Equal(7, DataFile.Instance.LoadIntValue("JNValue"));
			Assert.Null(Get<TweenAlpha>("News"));
			Assert.Equal(1f, Get<UISprite>("News").alpha);
		}
		// A request sent through a proxy carries the absolute URL, which shows the host name
		// reached the local server.
		Assert.Equal("GET http://studio.example/News/new.txt HTTP/1.1", server.Request);
	}

	[Fact]
	public void SettingsCycleQualityFollowsAndAllSurviveARestart()
	{
		using (var t = Launch())
		{
			t.Run("tap Settings");
			// Three Scheme taps give Left Stick, Right Stick, Accelerometer; the fourth at the
			// later step wraps to Left Stick, which the restart shows.
			var seen = new[] { 1, 2, 3 }.Select(i => { t.Run("tap Scheme"); return Text("SchemeLabel"); }).ToArray();
			Assert.Equal(new[] { "Left Stick", "Right Stick", "Accelerometer" }, seen);
			t.Run("tap Quality");
			Assert.Equal("High", Text("QualityLabel"));
			Assert.Equal(QualityManager.Quality.High, QualityManager.Instance.CurrentQuality);
			t.Run("tap Quality");
			Assert.Equal(QualityManager.Quality.Low, QualityManager.Instance.CurrentQuality);
			// Quality ends on High after three taps, one Vibration tap leaves Off, and the slider
			// sets AccelSensitivity under Accelerometer and JoySensitivity after switching to Left
			// Stick.
			t.Run("tap Quality", "tap Vibration", "slide Sensitivity 0.8", "tap Scheme", "slide Sensitivity 0.3");
			Assert.Equal(0.8f, DataFile.Instance.AccelSensitivity);
			Assert.Equal(0.3f, DataFile.Instance.JoySensitivity);
		}
		// PlayerPrefs.FilePath still names the file the first host saved to.
		using (var t = Launch(PlayerPrefs.FilePath))
		{
			Assert.Equal(QualityManager.Quality.High, QualityManager.Instance.CurrentQuality);
			t.Run("tap Settings");
			Assert.Equal(new[] { "Left Stick", "High", "Off" }, new[] { Text("SchemeLabel"), Text("QualityLabel"), Text("VibrationLabel") });
			Assert.Equal(0.3f, Get<UISlider>("Sensitivity").sliderValue);
		}
	}

	[Fact]
	public void UnlockablesFollowTheLevelTheTutorialCountsAndAComicGivesTheMenuBack()
	{
		using var t = Launch();
		// Before the tutorial AC130 stays off, the Miami comic needs level 1 and Nightwolf needs
		// the full version.
		t.Run("tap Unlockables", "tap AC130", "tap NYComic");
		Assert.Equal("[ff0000]Reach level 1", Text("MiamiComicLabel"));
		Assert.Equal("[ff0000]Unlock in full version!", Text("NightwolfLabel"));
		Assert.False(DataFile.Instance.AC_130);
		// Three taps through the tutorial set WatchedTutorial, which lifts the level from 0 to 1
		// and unlocks the Miami comic.
		t.Run("tap TutorialButton", "tap TutorialScreen", "tap TutorialScreen", "tap TutorialScreen");
		Assert.True(DataFile.Instance.WatchedTutorial);
		Assert.True(Active("UnlockablesScreen"));
		Assert.Equal("[00ff00]Unlocked", Text("MiamiComicLabel"));
		t.Run("tap NYComic", "tap MiamiComic");
		Assert.False(Active("MenuUI"));
		var panel = Get<UISprite>("komiksy(Clone)/Anchor/Panel/Miami/Page1/panel1");
		// The comic hides MenuUI; a panel is transparent after the first tap and opaque after six
		// more, and two seconds later the comic is gone with no error lines.
		t.Run("tap komiksy(Clone)", "wait 0.5");
		Assert.Equal(0f, panel.alpha);
		for (int i = 0; i < 6; i++) t.Run("tap komiksy(Clone)", "wait 0.6");
		Assert.Equal(1f, panel.alpha);
		t.Run("wait 2");
		Assert.True(Active("MenuUI"));
		Assert.Null(GameObject.Find("komiksy(Clone)"));
		Assert.False(t.Printed("error"));
		// At 25000 XP AC130 becomes a toggle, going from Disabled to Enabled on a tap.
		DataFile.Instance.XpPoints = 25000;
		t.Run("tap Unlockables");
		Assert.Equal("[ffff00]Disabled", Text("AC130Label"));
		t.Run("tap AC130");
		Assert.Equal("[00ff00]Enabled", Text("AC130Label"));
		Assert.True(DataFile.Instance.AC_130);
	}

	[Fact]
	public void GemsPathsShowBestTimesByLevelAndStartABonusRun()
	{
		// A saved path 1 time of 75.25 shows as 01:15:25; at 4500 XP the level is 3, so path 4
		// asks for level 4.
		using var t = Launch(null, "i\tXpPoints\t4500", "f\tbonus_mode_00\t75.25");
		t.Run("tap Gems");
		Assert.Equal("[00ff00]01:15:25", Text("Path1Label"));
		Assert.Equal("[00ff00]00:00:00", Text("Path3Label"));
		Assert.Equal("[ff0000]Reach level 4", Text("Path4Label"));
		// Path 6 is stored as gemsPathIdx 5 with sceneIndex 2, and the loading scene is printed
		// before NY_01.
		t.Run("tap Path6", "wait 0.5");
		Assert.True(SetOfOptions.Instance.bonusMode);
		Assert.Equal(5, SetOfOptions.Instance.gemsPathIdx);
		Assert.Equal(2, SetOfOptions.Instance.sceneIndex);
		Assert.True(t.Lines.IndexOf("scene name=loadingScene") < t.Lines.IndexOf("scene name=NY_01"));
	}

	[Fact]
	public void CityButtonsStartANormalRunThroughTheLoadingScene()
	{
		using var t = Launch();
		// bonusMode is set first so the test shows a city button clears it; LA is sceneIndex 3.
		SetOfOptions.Instance.bonusMode = true;
		t.Run("tap Play", "tap CityLA", "wait 0.5");
		Assert.False(SetOfOptions.Instance.bonusMode);
		Assert.Equal(3, SetOfOptions.Instance.sceneIndex);
		Assert.True(t.Lines.IndexOf("scene name=loadingScene") < t.Lines.IndexOf("scene name=LA_01"));
		// A replay from a city keeps playAgain through the loader; index 0 is the menu.
		SetOfOptions.Instance.playAgain = true;
		SetOfOptions.Instance.sceneIndex = 0;
		Application.LoadLevel("loadingScene");
		t.Run("wait 0.5");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(SetOfOptions.Instance.playAgain);
	}

	[Fact]
	public void TheBannerTimerRecreatesItOnHighAndHidesItOnLowOnceArmed()
	{
		using (var t = Launch(null, "i\tQuality\t1"))
		{
			// With Quality 1 the object sits at y -170; after the ad loads nothing ad-related is
			// printed for 54 s and a new banner appears by 56 s.
			Assert.Equal(-170f, Host.FindAny("wjazd z lewej").transform.localPosition.y);
			t.Lines.Clear();
			t.Run("ad loaded", "wait 54");
			Assert.DoesNotContain(t.Lines, l => l.StartsWith("ad "));
			t.Run("wait 2");
			Assert.True(t.Printed("ad call=createBanner"));
		}
		using (var t = Launch())
		{
			// On the second launch AutoHideBanner arms the timer, so at 56 s the banner is hidden
			// instead of recreated.
			AdsManager.AutoHideBanner();
			t.Lines.Clear();
			t.Run("ad loaded", "wait 56");
			Assert.True(t.Printed("ad call=hideBanner hide=True"));
			Assert.False(t.Printed("createBanner"));
		}
	}

	[Fact]
	public void OnlyAPurchaseUnlocksTheFullVersionAndTheNextStartKeepsIt()
	{
		using (var t = Launch())
		{
			// Tapping BuyFull alone leaves the full version locked and the button shown.
			t.Run("tap BuyFull", "wait 1");
			Assert.False(DataFile.Instance.IsFullVersion);
			Assert.True(Active("BuyFull"));
			// The test's own call stands for a completed purchase.
			Engine.SendToBehaviours(GameObject.Find("MenuUI"), "UnlockFull", null);
			t.Run("wait 1");
			// The unlock hides BuyFull, shows Shop, sets AdsDisabled, hides the banner and moves
			// the object from -170 to -250.
			Assert.False(Active("BuyFull"));
			Assert.True(Active("Shop"));
			Assert.Equal(1, PlayerPrefs.GetInt("AdsDisabled"));
			Assert.True(t.Printed("ad call=hideBanner hide=True"));
			Assert.Equal(-250f, Host.FindAny("wjazd z lewej").transform.localPosition.y);
		}
		using (var t = Launch(PlayerPrefs.FilePath))
		{
			// On the next start no banner is created, BuyFull stays hidden and Nightwolf is named
			// as available.
			Assert.False(t.Printed("createBanner"));
			Assert.False(Active("BuyFull"));
			Assert.Equal(-250f, Host.FindAny("wjazd z prawej").transform.localPosition.y);
			t.Run("tap Unlockables");
			Assert.Equal("[ffff00]Nightwolf", Text("NightwolfLabel"));
		}
	}

	[Fact]
	public void PlayerLevelAndNextXpFollowTheBands()
	{
		using var t = Launch();
		// Each row is XP, expected level, expected next threshold: 999 gives level 1 before 1000,
		// 1000 gives 2 before 4000, and at 100000 the level is 15 with the threshold staying at
		// 100000.
		int[,] bands = { { 0, 0, 1000 }, { 999, 1, 1000 }, { 1000, 2, 4000 }, { 4000, 3, 10000 }, { 14999, 4, 15000 }, { 29999, 7, 30000 },
			{ 30000, 8, 40000 }, { 42000, 9, 50000 }, { 99999, 14, 100000 }, { 100000, 15, 100000 } };
		for (int i = 0; i < bands.GetLength(0); i++)
		{
			DataFile.Instance.XpPoints = bands[i, 0];
			Assert.Equal(bands[i, 1], SetOfOptions.Instance.GetPlayerLevel());
			Assert.Equal(bands[i, 2], SetOfOptions.Instance.NextXP());
		}
		// Zero XP is level 0 until WatchedTutorial is set, which makes it level 1.
		DataFile.Instance.XpPoints = 0;
		DataFile.Instance.WatchedTutorial = true;
		Assert.Equal(1, SetOfOptions.Instance.GetPlayerLevel());
	}
}
