/*
 * Labels itself on Start; when clicked, requests a rewarded video and prints the result value the
 * ads manager passes to the callback.
 */
using UnityEngine;

public class ButtonShowRewardedVideo : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Show Rewarded Video");
	}

    public override void OnClicked()
    {
        TalroDor.Ads.AdsManager.instance.ShowRewardedVideo((obj) =>
        {
            print("rewarded video success ? ===> " + obj);
        });
    }    
}
