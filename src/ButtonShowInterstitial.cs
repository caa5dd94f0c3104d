/*
 * Labels itself on Start and, when clicked, asks the ads manager to show an interstitial.
 */
using UnityEngine;

public class ButtonShowInterstitial : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Show Interstitial");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.ShowInterstitial();
    }
}
