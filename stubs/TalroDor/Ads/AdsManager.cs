// Stand-in for the ads plug-in (namespace TalroDor.Ads): an ad service is not rebuilt here. AdsManager prints the
// ads it would show, keeps the banner's state and has every ad ready at once.
using System;
using UnityEngine;

namespace TalroDor.Ads
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T current;

		public static T instance
		{
			get
			{
				if (current == null)
				{
					current = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(current.gameObject);
				}
				return current;
			}
		}
	}

	[Serializable]
	public class ADIDS { }

	public class AdsManager : Singleton<AdsManager>
	{
		public ADIDS adIds = new ADIDS();
		public bool bannerShown;

		public static event Action OnVideoInterstitialClosed;

		public void ShowBanner() { bannerShown = true; Say("banner shown"); }

		public void HideBanner() { bannerShown = false; Say("banner hidden"); }

		public void DestroyBanner() { bannerShown = false; Say("banner destroyed"); }

		public bool IsReadyInterstitial() { return true; }

		public void ShowInterstitial() { Say("interstitial shown"); }

		public bool IsReadyVideoAds() { return true; }

		public void ShowVideoAds()
		{
			Say("video interstitial shown");
			if (OnVideoInterstitialClosed != null) OnVideoInterstitialClosed();
		}

		public void ShowRewardedVideo(Action<bool> onFinished)
		{
			Say("rewarded video shown");
			onFinished(true);
		}

		static void Say(string what) { Console.WriteLine("[ads] " + what); }
	}
}
