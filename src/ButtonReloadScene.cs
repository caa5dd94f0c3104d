/*
 * Labels itself on Start; when clicked, reloads the active scene asynchronously and subscribes an
 * empty handler to the ads manager's static interstitial-closed event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TalroDor.Ads;

public class ButtonReloadScene : ButtonBase
{

	// Use this for initialization
	void Start ()
    {
        SetText("Reload Scene");
	}

    public override void OnClicked()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        AdsManager.OnVideoInterstitialClosed += OnVideoInterstitialClosed;
    }

    void OnVideoInterstitialClosed()
    {
    }

    void OnDestroy()
    {
        // The event is static, so this removal stops it from keeping a reference to this destroyed
        // button.
        AdsManager.OnVideoInterstitialClosed -= OnVideoInterstitialClosed;
    }
}
