/*
 * Shows a banner at start, but only when the stored appstore is amazon and no purchase has been
 * recorded. In that case the object is kept across scene loads.
 */
using UnityEngine;

public class AmazonAdsPersistentObject : MonoBehaviour
{
	public AmazonBannerPlacement amazonBannerPlacement = AmazonBannerPlacement.bottom;
	
	void Start ()
	{
		if(PlayerPrefs.GetString("appstore")!="amazon")
			return;
		
		// playerMadeAPurchase is set to 1 by IAPPersistentObject after a successful purchase.
		if(PlayerPrefs.GetInt("playerMadeAPurchase")==1)
			return;
		
		DontDestroyOnLoad(gameObject);
		Debug.Log("Amazon ads ID: " + PlayerPrefs.GetString("amazon_amazonAdsID"));
		EasyAmazonAdsManager.Init(PlayerPrefs.GetString("amazon_amazonAdsID"), AmazonBannerSize.Banner, amazonBannerPlacement, false, false);
		EasyAmazonAdsManager.isFixedSize = true;
		EasyAmazonAdsManager.ShowBanner();
    }
}
