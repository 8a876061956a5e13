/*
 * Drives the game through Game.Boot and Game.Do, as the console host does, and checks the printed
 * lines, the drawn GUI list and the live objects after each step. Engine, PlayerPrefs and Input
 * are static, so the assembly attribute turns off parallel runs and every test begins with a Boot,
 * directly or through Start or Play, that resets them. Buttons are found by their drawn text or
 * style and clicked at their centre. Play walks the menu, Start and the tutorial until shooting is
 * allowed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the scenes of the start.
public class JobTests
{
	/// <summary>
	/// Looked up again on each use, since a level load replaces the manager with a new object.
	/// </summary>
	static GameManager Manager => GameObject.FindWithTag("Manager").GetComponent<GameManager>();

	static int Count(string name) => Engine.live.Count(g => g.name == name);

	static bool Said(string line) => Engine.said.Contains(line);

	static void Start(string store = "google", string prefsFile = null)
	{
		Game.Boot(store, prefsFile);
		Game.Do("wait 0.1");
	}

	static void Click(string textOrStyle)
	{
		// Takes the first drawn item whose text or style matches, such as Start by text or tuto by
		// style, and clicks its centre: a rect (300,200,200,80) gives click 400 240.
		Rect r = Engine.drawn.First(d => d.text == textOrStyle || d.style == textOrStyle).rect;
		Game.Do("click " + (r.x + r.width / 2) + " " + (r.y + r.height / 2));
	}

	static void Play(string store = "google", string prefsFile = null)
	{
		// The 0.1 s lets TheGame load; the 0.6 s after the tutorial click covers the wait Job3
		// measures before shooting opens.
		Start(store, prefsFile);
		Click("Start");
		Game.Do("wait 0.1");
		Click("tuto");
		Game.Do("wait 0.6");
	}

	static void Throw(string part)
	{
		// The held frame moves the target onto the part and the release throws at it; the 0.4 s
		// then lets the asteroid arrive.
		Vector2 p = Game.ScreenPoint(GameObject.Find(part).transform.position);
		Game.Do("click " + p.x + " " + p.y);
		Game.Do("wait 0.4");
	}

	[Fact]
	public void Job1_MenuShowsStartAndExitAndStartLoadsTheGame()
	{
		Start();
		Assert.True(Said("ad: AppLovin interstitial"));
		// The background box has empty text, so its style name stands in.
		Assert.Equal(new[] { "bg", "Start", "Exit" }, Engine.drawn.Select(d => d.text == "" ? d.style : d.text));
		Click("Start");
		Game.Do("wait 0.1");
		Assert.True(Said("level: TheGame") && Manager.isTuto);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Job2_ExitShowsTheExitAdAndQuitsTwoSecondsLater(bool fromGameOver)
	{
		if(fromGameOver)
			Play();
		else
			Start();
		// Best is set to 42 by hand, so the test can check that the value reaches PlayerPrefs by
		// the time the game quits.
		Game.Do("key Escape");
		Manager.best = 42;
		Click("Exit");
		Assert.True(Said("ad: Chartboost exit ad"));
		// 1.9 s and 0.2 s are 95 and then 10 more frames, bracketing the two-second delay.
		Game.Do("wait 1.9");
		Assert.False(Engine.quit);
		Game.Do("wait 0.2");
		Assert.True(Engine.quit);
		Assert.Equal(42, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void Job3_TutorialClickStartsHalfSecondCountThenShooting()
	{
		Start();
		Click("Start");
		Game.Do("wait 0.1");
		Assert.Equal(new[] { "box", "tuto" }, Engine.drawn.Select(d => d.style));
		Click("tuto");
		Game.Do("wait 0.4");
		Assert.False(Manager.canShoot);
		Game.Do("wait 0.12");
		Assert.True(Manager.canShoot);
	}

	[Fact]
	public void Job4_HudShowsOneBoxPerAttemptAndScore()
	{
		Play();
		Assert.Equal(new[] { "attempt", "attempt", "attempt", "score" }, Engine.drawn.Select(d => d.style));
		Assert.Equal("\nScore:0\nBest:0", Engine.drawn[3].text);
	}

	[Fact]
	public void Job5_ReleaseThrowsOneAsteroidTowardThePointerOnlyWhenAllowed()
	{
		Play();
		// Screen (700, 380) maps to world (6.25, 2.92), and the line from the arrow at (1.4, 0.5)
		// to it rises about 26.5°. The second release finds shooting off, so only one asteroid and
		// one attempt are spent.
		Game.Do("click 700 100");
		Game.Do("click 700 100");
		Assert.Equal(6.25f, GameObject.FindWithTag("target").transform.position.x, 2);
		Assert.InRange(GameObject.Find("arrow").transform.eulerAngles.z, 26, 27);
		Assert.Equal(1, Count("asteroid"));
		Assert.True(GameObject.Find("asteroid").rigidbody2D.velocity.y > 0);
		Assert.Equal(2, Manager.attempts);
	}

	[Fact]
	public void Job6_HitOnHeadScoresAndRefillsHitElsewhereIsWrong()
	{
		Play();
		// A head hit leaves attempts at 3 although the throw spent one; the later body hit drops
		// it to 2 and keeps the score.
		Throw("head");
		GameObject head = GameObject.Find("head");
		SpriteRenderer sr = head.GetComponent<SpriteRenderer>();
		Assert.True(Said("sound: pause music") && Said("sound: smash") && Said("sound: yeah") && Engine.said.Any(s => s.StartsWith("sound: scream")));
		Assert.False(head.GetComponent<HingeJoint2D>().enabled);
		Assert.True(sr.color.g == .5f && sr.sprite.name == "head hurt");
		Assert.Same(head.transform, GameObject.Find("asteroid").transform.parent);
		Assert.NotNull(GameObject.Find("check"));
		Assert.InRange(Manager.score, 50, 99);
		Assert.Equal(3, Manager.attempts);
		Game.Do("wait 2.5");
		Throw("body");
		Assert.True(Said("sound: wrong") && GameObject.Find("X") != null);
		Assert.InRange(Manager.score, 50, 99);
		Assert.Equal(2, Manager.attempts);
	}

	[Fact]
	public void Job7_BloodPixelsSpreadRedGoUpAndAreRemovedBelow()
	{
		Play();
		Throw("body");
		// Each of the 20 copies is expected to tilt at most 5°, to be red within 0.25 of 0.55 and
		// to move up; after 8 s, 400 frames, none is left.
		GameObject[] blood = Engine.live.Where(g => g.name == "blood").ToArray();
		Assert.Equal(20, blood.Length);
		Assert.All(blood, b => Assert.True(System.Math.Abs(b.transform.eulerAngles.z) <= 5 && System.Math.Abs(b.GetComponent<SpriteRenderer>().color.r - .55f) <= .25f && b.rigidbody2D.velocity.y > 0));
		Game.Do("wait 8");
		Assert.Equal(0, Count("blood"));
	}

	[Fact]
	public void Job8_GuyExplodesAfterAHitAndANewOneComesWithTheMusic()
	{
		Play();
		Vector2 at = GameObject.Find("guy").transform.position;
		Assert.True(at.x >= -6 && at.x <= -3 && at.y >= -2 && at.y <= 1 && Said("sound: blok"));
		Throw("head");
		// After 1.5 s the guy is gone and one explosion lives; 0.5 s later the explosion's
		// DestroyThis from Game.Step has run and a new guy stands there.
		Game.Do("wait 1.5");
		Assert.Equal(new[] { 0, 1 }, new[] { Count("guy"), Count("explosion") });
		Game.Do("wait 0.5");
		Assert.Equal(new[] { 1, 0 }, new[] { Count("guy"), Count("explosion") });
		Assert.Equal(2, Engine.said.Count(s => s == "sound: play music"));
	}

	[Fact]
	public void Job9_EachMissBringsANewGirlAndTheThirdEndsTheGame()
	{
		Play();
		for(int i = 0; i < 3; i++)
		{
			GameObject girl = GameObject.FindWithTag("Girl");
			// The bottom right corner aims down and away from the guy, so each throw misses.
			Game.Do("click 790 470");
			Game.Do("wait 1");
			Assert.NotSame(girl, GameObject.FindWithTag("Girl"));
			Assert.True(Manager.canShoot);
			Assert.Equal(i == 2, Manager.isOver);
		}
		Assert.True(Said("ad: Chartboost interstitial"));
		Assert.Equal("over", Engine.drawn[0].style);
	}

	[Fact]
	public void Job10_EscapeShowsTheGameOverScreenAndRestartGoesToTheMenu()
	{
		Play();
		Game.Do("key Escape");
		Assert.Equal(new[] { "over", "Restart", "Exit", "more", "rate" }, Engine.drawn.Select(d => d.text == "" ? d.style : d.text));
		Click("Restart");
		Game.Do("wait 0.1");
		Assert.True(Said("level: TheMenu") && Manager.isMenu);
	}

	[Theory]
	[InlineData("google", "googlePlay")]
	[InlineData("amazon", "amazon")]
	[InlineData("ios", "ios")]
	[InlineData("windows", null)]
	public void Job11_MoreGamesAndRateOpenTheStorePage(string store, string page)
	{
		Play(store);
		Game.Do("key Escape");
		Click("more");
		Click("rate");
		// A store with no page prefs, here windows, opens no URL and logs windows once for each of
		// the two clicks.
		string[] urls = page == null ? new string[0] : new[] { "url: https://example.com/more/" + page, "url: https://example.com/rate/" + page };
		Assert.Equal(urls, Engine.said.Where(s => s.StartsWith("url: ")));
		Assert.Equal(page == null ? 2 : 0, Engine.said.Count(s => s == "log: windows"));
	}

	[Fact]
	public void Job12_BestIsRaisedOnlyAboveTheOldAndKeptAcrossRuns()
	{
		string file = Path.GetTempFileName();
		// This first Boot only points PlayerPrefs at the temp file, so best 40 is saved before
		// Play boots again and reads it back.
		Game.Boot("google", file);
		PlayerPrefs.SetInt("best", 40);
		Play("google", file);
		Assert.Equal(40, Manager.best);
		Throw("head");
		int score = Manager.score;
		Assert.Equal(score, Manager.best);
		Play("google", file);
		Assert.Equal("\nScore:0\nBest:" + score, Engine.drawn[3].text);
		File.Delete(file);
	}

	[Fact]
	public void Job13_HeartsAreDrawnEveryTimeBetween()
	{
		Start();
		Game.Do("wait 3.5");
		// Three copies in 3.5 s at one second apart; the heart template is never live, so it is
		// not counted.
		Assert.Equal(3, Count("heart"));
	}

	[Theory]
	[InlineData("amazon", 0, true)]
	[InlineData("amazon", 1, false)]
	[InlineData("google", 0, false)]
	public void Job14_AmazonBannerOnlyOnAmazonWithoutPurchase(string store, int purchased, bool shown)
	{
		Game.Boot(store, null);
		PlayerPrefs.SetInt("playerMadeAPurchase", purchased);
		Game.Do("wait 0.1");
		Assert.Equal(shown, Said("ad: Amazon ads started with amazon-ads-id-placeholder") && Said("ad: Amazon banner shown"));
	}

	[Theory]
	[InlineData("google")]
	[InlineData("amazon")]
	public void Job15_PurchaseUnpaidIsLoggedAndPaidCreditsTheProduct(string store)
	{
		Start(store);
		Assert.Equal(store == "google", Engine.said.Any(s => s.Contains("asked for 5000wrongwaydodge")));
		Game.Do("wait 5");
		Assert.Contains(Engine.said, s => s.Contains("asked for 5000wrongwaydodge"));
		GameObject.Find("IAPPersistentObject").SendMessage("TryToConsumeProduct", "5000wrongwaydodge");
		Assert.Contains(Engine.said, s => s.EndsWith("purchaseFailedEvent: unpaid: 5000wrongwaydodge"));
		Assert.Equal(0, PlayerPrefs.GetInt("playerMadeAPurchase"));
		System.Action<string> pay = store == "google" ? GoogleIABManager.CompletePurchase : AmazonIAPManager.CompletePurchase;
		// Each paid SKU adds its amount, 5000 + 50000 + 500000 + 5000000 = 5555000, and unknown
		// adds nothing.
		foreach(string sku in new[] { "5000wrongwaydodge", "50000wrongwaydodge", "500000wrongwaydodge", "5000000wrongwaydodge", "unknown" })
			pay(sku);
		Assert.Equal(5555000, PlayerPrefs.GetInt("totalCash"));
		Assert.True(PlayerPrefs.GetInt("playerMadeAPurchase") == 1 && Said("ad: Amazon banner hidden") && Said("ad: AdMob banner destroyed"));
	}
}
