/*
 * Tests scenes outside the quiz flow through the stub engine: the ads demo, the Test scene's
 * database and server calls, screenshot numbering, sound, and the menu's helper methods. Each test
 * loads a scene or starts play and steps frames. It then compares the console text gathered in
 * Out, objects read through Obj, files in the persistent or server folders, or values taken
 * straight from the app's classes.
 */
using System.Collections;
using System.IO;
using System.Linq;
using TalroDor.Ads;
using UnityEngine;
using Xunit;

public class AltroTests : Scena
{
	[Fact]
	public void AdsDemoButtonsLabelCallAndReload()
	{
		Engine.Load("AdsDemo");
		Engine.Frame();
		Assert.Equal("Show Rewarded Video", Obj("ButtonShowRewardedVideo").GetComponentInChildren<UnityEngine.UI.Text>().text);
		foreach (string button in new[] { "ButtonShowBanner", "ButtonHideBanner", "ButtonShowInterstitial", "ButtonShowVideoIntertitial", "ButtonShowRewardedVideo", "ButtonShowBanner", "ButtonDestroyBanner" }) Do(button);
		// Matching one block checks that the messages come back to back in click order, with the
		// second banner shown only after the rewarded video's log.
		Assert.Contains("[ads] banner shown\n[ads] banner hidden\n[ads] interstitial shown\n[ads] video interstitial shown\n[ads] rewarded video shown\n[log] rewarded video success ? ===> True\n[ads] banner shown\n[ads] banner destroyed\n", Out);
		// Taken before the reload, so the check below shows that the reload counts exactly one
		// load and lands on AdsDemo again.
		int loads = Engine.loadCount;
		Do("ButtonReloadScene", 2);
		Assert.Equal((loads + 1, "AdsDemo", "Reload Scene"), (Engine.loadCount, Engine.activeScene, Obj("ButtonReloadScene").GetComponentInChildren<UnityEngine.UI.Text>().text));
	}

	[Fact]
	public void TestSceneReadsUpdatesInsertsAndPostsToTheTestPages()
	{
		Engine.Load("Test");
		Run(0.1);
		Assert.Contains("[log] 25 Elementi costitutivi del veicolo", Out);
		Assert.Contains("[log]  primary key = 3:  3 Segnali di divieto\n[log] AGGIUNTO\n", Out);
		Assert.Equal(("Segnali di divietoxxxxx", "TESTO NUOVO"), (Db().Get<ARGOMENTI>(3).testo, Db().Get<ARGOMENTI>(26).testo));
		// "Schede ricevute: OK" is the stub server's answer to an invio-dati page, so the sheets
		// reached it.
		Assert.Contains("[log] Schede ricevute: OK\n[log] fine\n[log] hello\n[log] fine\n", Out);
		// The server appends one line per invio-dati post, joining the form's fields with &. Trim
		// drops that line's newline, so a single post with exactly these two fields is expected.
		Assert.Equal("email_da_passare=utente.demo@example.com&data= 2015/11/16 09:50:25", File.ReadAllText(Path.Combine(serverData, "ricevute.txt")).Trim());
	}

	[Fact]
	public void ScreenshotIsNumberedAfterTheOnesTaken()
	{
		// An existing ss0.png makes the first shot ss1.png and the second ss2.png.
		File.WriteAllText(Path.Combine(persistent, "ss0.png"), "");
		Engine.Load("Test");
		Engine.Frame();
		Do("key s");
		Do("key S");
		byte[] png = File.ReadAllBytes(Path.Combine(persistent, "ss1.png"));
		// Width and height sit big-endian at bytes 16–19 and 20–23. Their two low bytes are enough
		// here: 1440×2560 is the stub screen's 720×1280 times a superSize of 2.
		Assert.Equal((1440, 2560), (png[18] << 8 | png[19], png[22] << 8 | png[23]));
		Assert.True(File.Exists(Path.Combine(persistent, "ss2.png")));
	}

	[Fact]
	public void SoundPlaysOnlyWhenOnAtTheSetVolume()
	{
		Play();
		GlobalGen.instance.SuonoON = false;
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoOK);
		Assert.DoesNotContain("SuonoOK", Out);
		GlobalGen.instance.SuonoON = true;
		GlobalGen.instance.Volume = 0.5f;
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoOK);
		// The stub AudioSource prints the volume with the invariant culture, so 0.5f reads "0.5".
		// EndsWith shows that this shot was the last output.
		Assert.EndsWith("[sound] SuonoOK, volume 0.5\n", Out);
	}

	[Fact]
	public void HelpersGiveTheRightValues()
	{
		Play();
		MenuMain menu = Obj("ScriptPrincipali").GetComponent<MenuMain>();
		Assert.Equal("6e6bc4e49dd477ebc98ef4046c067b5f", menu.Md5Sum("ciao"));
		// Only the first 64 hex digits of the digest are compared.
		Assert.StartsWith("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a", menu.SHA512("abc"));
		Assert.Equal(1, TestWebSoap.HashtableToDictionary<string, int>(new Hashtable { ["uno"] = 1 })["uno"]);
		Assert.Equal(2, TestWebSoapProte.HashtableToDictionary<string, int>(new Hashtable { ["due"] = 2 })["due"]);
		Assert.Equal(("", false, "", false), (MenuMain.GetHtmlFromUri("http://google.com"), MenuMain.isInternetAvailable(), MenuUtility.GetHtmlFromUri("http://google.com"), MenuUtility.isInternetAvailable()));
		Do("ApreIndirizzo");
		Obj("MessageBoxText").GetComponent<UILabel>().text = "nessun link";
		Do("MessageBoxText");
		Assert.EndsWith("[log] Clicked on: XY\n", Out);
		// The stub OpenURL prints "[url]". Its absence shows that a label with no link logs the
		// click but opens nothing.
		Assert.DoesNotContain("[url]", Out);
	}
}
