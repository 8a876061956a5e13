// The start: plays the host on the engine stand-in. Builds the scenes and prefabs (art and sound are named placeholders),
// loads TheMenu, feeds the typed lines (click X Y, key Escape, wait SECONDS) and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Explosions already given their delayed DestroyThis; Add returning false in Step's filter
	/// keeps a second call from being scheduled.
	/// </summary>
	static readonly HashSet<GameObject> explosions = new HashSet<GameObject>();

	/// <summary>
	/// Lets 0.1 s (five 0.02 s frames) pass so the menu draws, then runs one typed line per loop
	/// until input ends or the game quits.
	/// </summary>
	static void Main(string[] args)
	{
		Boot(args.Length > 0 ? args[0] : null, "playerprefs.txt");
		Do("wait 0.1");
		Console.WriteLine(Show());
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Do(line);
			Console.WriteLine(Show());
		}
		Application.Quit();
	}

	/// <summary>
	/// Engine.Reset drops every live object, pending call and scene, so Boot can run again, as the
	/// tests do. The store and link prefs set after Load overwrite the file's keys and are written
	/// back. Scenes must be added before LoadLevel, which only records the name; TheMenu is built
	/// at the end of the next frame.
	/// </summary>
	public static void Boot(string store, string prefsFile)
	{
		Engine.Reset();
		explosions.Clear();
		PlayerPrefs.Load(prefsFile);
		if(store != null)
			PlayerPrefs.SetString("appstore", store);
		foreach(string s in new[] { "googlePlay", "amazon", "ios" })
		{
			PlayerPrefs.SetString("moreGamesPage_" + s, "https://example.com/more/" + s);
			PlayerPrefs.SetString("rateGameLink_" + s, "https://example.com/rate/" + s);
		}
		PlayerPrefs.SetString("amazon_amazonAdsID", "amazon-ads-id-placeholder");
		Engine.AddScene("TheMenu", TheMenu);
		Engine.AddScene("TheGame", TheGame);

		GameObject iap = new GameObject("IAPPersistentObject");
		IAPPersistentObject billing = iap.AddComponent<IAPPersistentObject>();
		billing.googleIABProductIDs = billing.amazonProductIDs = new[] { "5000wrongwaydodge", "50000wrongwaydodge", "500000wrongwaydodge", "5000000wrongwaydodge" };
		GameObject amazonAds = new GameObject("AmazonAdsPersistentObject");
		amazonAds.AddComponent<AmazonAdsPersistentObject>();
		GameObject chartboost = new GameObject("ChartboostPersistentObject");
		chartboost.AddComponent<ChartboostPersistentObject>();
		Engine.Live(iap, amazonAds, chartboost);
		Application.LoadLevel("TheMenu");
	}

	/// <summary>
	/// The heart object is only a template in a field; it is never made live itself.
	/// </summary>
	public static void TheMenu()
	{
		GameObject hearts = new GameObject("hearts");
		DrawHeart draw = hearts.AddComponent<DrawHeart>();
		draw.heart = new GameObject("heart");
		draw.timeBetween = 1;
		Engine.Live(Manager(true), hearts);
	}

	/// <summary>
	/// The girl and guy stored as prefabs stay outside Engine.live; only the pair made live here is
	/// in play at first.
	/// </summary>
	public static void TheGame()
	{
		GameObject manager = Manager(false);
		GameManager game = manager.GetComponent<GameManager>();
		game.girlPref = Girl();
		game.guyPref = Guy();
		GameObject target = new GameObject("target") { tag = "target" };
		target.transform.position = new Vector3(-4, 0, 0);
		Engine.Live(manager, target, Girl(), Guy());
		manager.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// isTuto is always the opposite of isMenu; each style's name is what Show prints and the tests
	/// match on.
	/// </summary>
	static GameObject Manager(bool isMenu)
	{
		GameObject manager = new GameObject("Manager") { tag = "Manager" };
		GameManager game = manager.AddComponent<GameManager>();
		game.isMenu = isMenu;
		game.isTuto = !isMenu;
		game.attemptStyle = Style("attempt");
		game.overStyle = Style("over");
		game.scoreStyle = Style("score");
		UImanager ui = manager.AddComponent<UImanager>();
		ui.buttonStyle = Style("button");
		ui.tutoStyle = Style("tuto");
		ui.moreStyle = Style("more");
		ui.rateStyle = Style("rate");
		ui.bgStyle = Style("bg");
		manager.AddComponent<AdsCaller>();
		manager.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
		return manager;
	}

	static GUIStyle Style(string name) => new GUIStyle { name = name };

	/// <summary>
	/// Parenting before setting position makes (x, y) an offset from the parent: under the girl at
	/// (1.4, 0), x 0 and y 0.5 put the arrow at (1.4, 0.5).
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position + new Vector3(x, y, 0);
		return child;
	}

	/// <summary>
	/// The asteroid template is never live; ShootAsteroid copies it, and each copy reaches 0.3
	/// through its colliders.
	/// </summary>
	static GameObject Girl()
	{
		GameObject girl = new GameObject("girl") { tag = "Girl" };
		girl.transform.position = new Vector3(1.4f, 0, 0);
		GameObject arrow = Child(girl, "arrow", 0, .5f);
		ShootAsteroid shoot = arrow.AddComponent<ShootAsteroid>();
		shoot.force = 1500;
		shoot.asteroidPref = new GameObject("asteroid") { tag = "asteroid" };
		shoot.asteroidPref.AddComponent<Rigidbody2D>();
		shoot.asteroidPref.AddComponent<CircleCollider2D>().radius = .3f;
		shoot.asteroidPref.AddComponent<BoxCollider2D>().radius = .3f;
		Child(shoot.asteroidPref, "flame", .3f, 0);
		arrow.AddComponent<RotateArrow>();
		return girl;
	}

	/// <summary>
	/// The X and check marks start inactive, so Show and GameObject.Find skip them until they are
	/// switched on.
	/// </summary>
	static GameObject Guy()
	{
		GameObject guy = new GameObject("guy") { tag = "guyParent" };
		guy.AddComponent<AudioSource>();
		HurtScreams screams = guy.AddComponent<HurtScreams>();
		screams.screams.AddRange(new[] { "scream1", "scream2", "scream3" }.Select(Clip));
		screams.smash = Clip("smash");
		screams.wrong = Clip("wrong");
		screams.blok = Clip("blok");
		screams.yeah = Clip("yeah");
		screams.theX = new Vector2(-6, -3);
		screams.theY = new Vector2(-2, 1);
		screams.life = 1.5f;
		screams.explosion = new GameObject("explosion");
		screams.explosion.AddComponent<DestroyWhenDone>();
		screams.head = Part(guy, "head", 1.2f);
		screams.head.AddComponent<HingeJoint2D>();
		Part(guy, "body", 0);
		screams.xObj = Child(guy, "X", 0, 2.5f);
		screams.xObj.SetActive(false);
		screams.corObj = Child(guy, "check", 0, 2.5f);
		screams.corObj.SetActive(false);
		return guy;
	}

	/// <summary>
	/// Each part gets its own red blood template with a rigidbody, so its copies fall, and an
	/// emitter with num 20; head and body differ only through isHead.
	/// </summary>
	static GameObject Part(GameObject guy, string name, float y)
	{
		GameObject part = Child(guy, name, 0, y);
		GameObject blood = new GameObject("blood");
		blood.AddComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
		blood.AddComponent<Rigidbody2D>();
		blood.AddComponent<BloodPixel>();
		HurtBehavior hurt = part.AddComponent<HurtBehavior>();
		hurt.isHead = name == "head";
		hurt.nor = new Sprite { name = name };
		hurt.hurt = new Sprite { name = name + " hurt" };
		part.AddComponent<SpriteRenderer>().sprite = hurt.nor;
		BloodEmitter emitter = part.AddComponent<BloodEmitter>();
		emitter.bloodPref = blood;
		emitter.num = 20;
		part.AddComponent<BoxCollider2D>();
		return part;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	// One frame; a new explosion's animation sends its end event DestroyThis after its 0.5 s clip.
	public static void Step()
	{
		Engine.Frame();
		// Catches each object with DestroyWhenDone on its first live frame, such as an
		// instantiated explosion; at 0.02 s a frame, DestroyThis runs 25 frames later.
		foreach(DestroyWhenDone d in Engine.live.Select(g => g.GetComponent<DestroyWhenDone>()).Where(d => d != null && explosions.Add(d.gameObject)).ToList())
			d.Invoke("DestroyThis", .5f);
	}

	/// <summary>
	/// wait SECONDS runs Math.Round(SECONDS / deltaTime) frames, so wait 0.5 is 25, and stops once
	/// the game quits; any other line is printed and skipped.
	/// </summary>
	public static void Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		if(w.Length == 3 && w[0] == "click" && float.TryParse(w[1], out x) && float.TryParse(w[2], out y))
		{
			// GUI y counts from the top and mousePosition from the bottom, so click 700 100 gives
			// (700, 380). The held frame answers GetMouseButton and the next answers GUI.Button
			// and GetMouseButtonUp; Frame clears released at its end.
			Input.mousePosition = new Vector3(x, UnityEngine.Screen.height - y, 0);
			Input.held = true;
			Step();
			Input.held = false;
			Input.released = true;
			Step();
		}
		else if(w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out KeyCode key))
		{
			// Input.down lasts this one frame.
			Input.down = key;
			Step();
		}
		else if(w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out x))
			for(int i = 0; i < Math.Round(x / Time.deltaTime) && !Engine.quit; i++)
				Step();
		else
			Console.WriteLine("unknown input, skipped: " + line);
	}

	// The screen point of a world position, in GUI coordinates (as "click X Y" takes them).
	public static Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Truncates toward zero: world (1.4, 0.5) is screen (467.2, 264), so GUI point (467, 216).
		return new Vector2((int)p.x, (int)(UnityEngine.Screen.height - p.y));
	}

	public static string Show()
	{
		// A name seen more than once gives only its count, such as blood x20; a single one gives
		// its GUI point.
		IEnumerable<string> objects = Engine.live.Where(g => g.activeInHierarchy).GroupBy(g => g.name)
			.Select(n => n.Key + (n.Count() > 1 ? " x" + n.Count() : " @ " + ScreenPoint(n.First().transform.position)));
		return string.Join("\n", Engine.drawn.Select(d => d.ToString()).Append("objects: " + string.Join(", ", objects))) + "\n";
	}
}
