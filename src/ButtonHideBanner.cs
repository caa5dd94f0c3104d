/*
 * Labels itself on Start and, when clicked, asks the ads manager to hide the banner.
 */
using UnityEngine;

public class ButtonHideBanner : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Hide Banner");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.HideBanner();
    }
}
