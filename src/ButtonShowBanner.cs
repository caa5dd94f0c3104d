/*
 * Labels itself on Start and, when clicked, asks the ads manager to show the banner.
 */
using UnityEngine;

public class ButtonShowBanner : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Show Banner");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.ShowBanner();
    }

}
