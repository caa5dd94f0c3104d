/*
 * Labels itself on Start and, when clicked, asks the ads manager to destroy the banner.
 */
using UnityEngine;

public class ButtonDestroyBanner : ButtonBase {

	// Use this for initialization
	void Start ()
    {
        SetText("Destroy Banner");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.DestroyBanner();
    }
}
