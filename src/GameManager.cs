/*
 * Holds the round's state flags, score and attempts, and draws the in-game HUD. Other scripts
 * raise flags such as reintiate, reGuy, counToStart and isOver. Update acts on them each frame
 * while a game runs and is not over. UImanager reads isTuto, isOver and isMenu to pick its
 * screens. The best score is written to PlayerPrefs under best whenever it is beaten, and again on
 * quit.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public bool isReplay;

	public bool canShoot;
	public bool reintiate;
	public bool isWin;
	public bool reGuy;

	public GameObject girlPref, guyPref;

	public GUIStyle attemptStyle, winStyle, overStyle, scoreStyle;
	Rect frame;
	
	public int attempts = 3;

	public int score, best;
	
	public AudioSource audio;

	public AdsCaller adsCaller;
	
	public bool isGame, isTuto = false, isMenu, isOver, counToStart;

	/// <summary>
	/// Seconds between leaving the tutorial and shooting being allowed.
	/// </summary>
	float count = .5f;
	
	void Start()
	{
		best = PlayerPrefs.GetInt("best");

		audio = GetComponent<AudioSource>();

		// frame is captured once here, so HUD sizes use the screen size from start.
		frame = new Rect(0, 0, Screen.width, Screen.height);

		adsCaller = GetComponent<AdsCaller>();

		if(isMenu)
			adsCaller.ShowAppLovin();
	}
	
	void Update () 
	{
		if(counToStart)
		{
			count -= Time.deltaTime;
			
			// This branch runs once, because counToStart is cleared inside it.
			if(count <= 0)
			{
				count = 0;
				canShoot = true;
				counToStart = false;
				
				isGame = true;
			}
		}
		
		if(isGame && !isOver)
		{
			if(reintiate)
				Reintiate();
		
			if(reGuy)
				ReintiateGuy();
		
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				isOver = true;	
			}

			if(score > best)
			{
				best = score;

				PlayerPrefs.SetInt("best", best);
			}
		}
	}
	
	void Reintiate()
	{
		Destroy(GameObject.FindWithTag("Girl"));

		Instantiate(girlPref, new Vector3(1.4f, 0, 0), Quaternion.identity);
		
		// Zero attempts shows the interstitial and ends the round. A head hit in HurtBehavior
		// resets attempts to 3.
		if(attempts == 0)
		{
			adsCaller.ShowChartBoost();
			
			isOver = true;
		}

		canShoot = true;

		reintiate = false;
	}
	
	void ReintiateGuy()
	{
		Destroy(GameObject.FindWithTag("guyParent"));

		Instantiate(guyPref, new Vector3(1.4f, 0, 0), Quaternion.identity);
		
		
		if(!audio.isPlaying)
			audio.Play();

		reGuy = false;
	}
	
	void OnGUI()
	{
		if(!isOver && !isWin && !isMenu && !isTuto)
		{
			for(int i = 0; i < attempts; i++)
			{
				Rect at = new Rect();

				at.width = frame.width / 35;
				at.height = frame.height / 8;

				// At 1920×1080 each icon is about 54.9 by 135 px, icon i sits at x = 82.3 +
				// 54.9·i, and all sit at y = 112.5.
				at.x = at.width * 1.5f;
				at.x += at.width * i;
				at.y = at.height / 1.2f;

				GUI.Box(at, string.Empty, attemptStyle);
			}

			Rect scor = new Rect();
			
			scor.width = frame.width / 10;
			scor.height = frame.height / 10;
			
			scor.x = scor.width / 2;
			scor.y = scor.height * 2.4f;
			
			// The font scales with the box: a 192 px wide box at 1920 gives font size 54.
			scoreStyle.fontSize = (int)(scor.width / 3.5f);

			GUI.Box(scor, "\nScore:"+score+"\nBest:"+best, scoreStyle);
		}
	}

	void winUI()
	{
		Rect but = new Rect();

		but.width = frame.width / 1.8f;
		but.height = frame.height / 1.5f;
		
		but.x = 0;
		
		but.y = frame.height / 2 - but.height / 2;

		if(GUI.Button(but, string.Empty, winStyle))
			Application.LoadLevel(0);
	}

	public void overUI()
	{
		Rect ov = new Rect();

		ov.width = frame.width;
		ov.height = frame.height;

		GUI.Box(ov, string.Empty, overStyle);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("best", best);
	}
}
