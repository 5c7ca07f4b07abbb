/*
 * Builds a bottom banner ad view on start, requests an ad with default settings and shows it.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class AdmobManager : MonoBehaviour {
	
	void Start () {
		
		BannerView bannerView = new BannerView("YOUR_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		
		bannerView.Show();
	}
}
