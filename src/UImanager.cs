/*
 * Draws the immediate-mode screens chosen by the GameManager flags on the same object: tutorial,
 * death screen and menu. OnGUI checks each flag on its own, so more than one screen can draw in
 * one pass. Buttons load scenes by name or forward to the manager's AdsCaller to exit, show more
 * games or rate. frame is refreshed every Update, so layouts follow the current screen size.
 */
using UnityEngine;

public class UImanager : MonoBehaviour {

	Rect frame, but;

	public GUIStyle buttonStyle, tutoStyle, moreStyle, rateStyle, bgStyle;

	GameManager manager;

	void Start () 
	{
		// GameManager must be on the same object, because OnGUI uses manager on every call.
		manager = GetComponent<GameManager>();
	}
	
	void Update () 
	{
		frame = new Rect(0, 0, Screen.width, Screen.height);	
	}

	void deathUI()
	{
		manager.overUI();

		but = new Rect();

		but.width = frame.width / 6;
		but.height = frame.height / 8;
		
		but.x = but.width * 1.2f;
		but.y = frame.height / 5;

		// At 1920×1080 the button is 320 by 135 at x 384 and y 216, with font size 64.
		buttonStyle.fontSize = (int)(but.width / 5);

		if(GUI.Button(but, "Restart", buttonStyle))
			Application.LoadLevel("TheMenu");
		
		// Each following button sits 1.2 heights lower, which leaves a gap of 0.2 heights.
		but.y += but.height * 1.2f;

		if(GUI.Button(but, "Exit", buttonStyle))
		{
			manager.adsCaller.ShowChartBoostOnExit();
		}
	
		but.y += but.height * 1.2f;	

		// In the 1920 example, the width doubles to 640 and x moves left by 160 to 224, so the
		// image buttons are wider than the text ones.
		but.width = but.width * 2;
		but.x -= but.width / 4;

		if(GUI.Button(but, string.Empty, moreStyle))
		{
			manager.adsCaller.MoreGame();
		}
		
		but.y += but.height * 1.2f;
		if(GUI.Button(but, string.Empty, rateStyle))
		{
			manager.adsCaller.RateGame();
		}
	}

	void menuUI()
	{
		but = new Rect(0, 0,frame.width,frame.height);
		
		GUI.Box(but, string.Empty, bgStyle);
		
		but.width = frame.width / 6;
		but.height = frame.height / 8;
		
		but.x = but.width / 1.5f;
		but.y = frame.height / 1.8f ;

		buttonStyle.fontSize = (int)(but.width / 5);

		if(GUI.Button(but, "Start", buttonStyle))
			Application.LoadLevel("TheGame");

		but.y += but.height * 1.2f;
		if(GUI.Button(but, "Exit", buttonStyle))
		{
			manager.adsCaller.ShowChartBoostOnExit();
		}
	}

	void tutoUi()
	{
		but = new Rect();

		but.width = frame.width;
		but.height = frame.height;

		GUI.Box(but, string.Empty);

		but.width = frame.width / 1.8f;
		but.height = frame.height / 1.8f;
		
		but.x = frame.width / 2 - but.width / 2;
		but.y = frame.height / 2 - but.height / 2;

		// Hides the tutorial and sets isGame at once, while counToStart makes GameManager allow
		// shooting after its half-second count.
		if(GUI.Button(but, string.Empty, tutoStyle))
		{
			manager.isTuto = false;
			manager.isGame = true;
			manager.counToStart = true;
		}
	}
	
	void OnGUI()
	{
		if(manager.isTuto)
			tutoUi();

		if(manager.isOver)
			deathUI();

		if(manager.isMenu)
			menuUI();
	}
}
