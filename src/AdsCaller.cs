/*
 * Routes UI requests to ad and store actions. Interstitials are shown through the
 * ChartboostPersistentObject or AppLovin, and the more-games and rate pages are opened from links
 * stored in PlayerPrefs, chosen by the stored appstore value. ShowChartBoostOnExit pairs an ad
 * with a delayed quit, so the ad has two seconds to appear before ExitGameNow closes the app.
 */
using UnityEngine;

public class AdsCaller : MonoBehaviour {

	// Chartboost
	public void ShowChartBoost()
	{
		// GameObject.Find returns null when no active object has this name, so that object must be
		// in the scene.
		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd");
	}
	
	public void ShowChartBoostOnExit()
	{
		Debug.Log("exit game tapped");
		
		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
		
		// Invoke calls ExitGameNow by its name string, so renaming that method means changing this
		// string too.
		Invoke("ExitGameNow",2.0f);
	}
	
	
	void ExitGameNow()
	{
		Debug.Log("Exiting the game");
		
		Application.Quit();
	}
	
	public void ShowAppLovin()
	{
		AppLovin.ShowInterstitial();
	}
	
	// More and Rate Game
	public void MoreGame()
	{
		// An appstore value other than google, amazon or ios opens nothing and only logs the
		// value. RateGame branches the same way.
		if(PlayerPrefs.GetString("appstore")=="google")
		{
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_googlePlay"));
		}
		else if(PlayerPrefs.GetString("appstore")=="amazon")
		{
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_amazon"));
		}
		else if(PlayerPrefs.GetString("appstore")=="ios")
		{
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_ios"));
		}
		else
		{
			Debug.Log(PlayerPrefs.GetString("appstore"));
		}
		
	}
	
	public void RateGame()
	{
		if(PlayerPrefs.GetString("appstore")=="google")
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_googlePlay"));
		}
		else if(PlayerPrefs.GetString("appstore")=="amazon")
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_amazon"));
		}
		else if(PlayerPrefs.GetString("appstore")=="ios")
		{
			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_ios"));
		}
		else
		{
			Debug.Log(PlayerPrefs.GetString("appstore"));
		}
	}
}
