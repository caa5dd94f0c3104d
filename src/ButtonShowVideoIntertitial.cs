/*
 * Labels itself on Start and, when clicked, asks the ads manager to show a video interstitial.
 */
using UnityEngine;

public class ButtonShowVideoIntertitial : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Show Video Interstitial");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.ShowVideoAds();
    }
}
