/*
 * Covers the main menu: the information windows with the school's texts, outgoing links and the
 * mail form, saved settings and credentials, the sliding panel and back key, and sprite styles
 * picked from GlobalGen values. Tests click by object name, read labels, sprites and printed
 * lines, and reload Main to see what persisted.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuMainTests : Scena
{
	[Fact]
	public void WindowsShowTheSchoolTextsAndCloseAfterTheirAnimation()
	{
		Play();
		Do("ChiSiamo");
		Assert.True(Shown("MessageChiSiamo"));
		Assert.StartsWith("L'Autoscuola Esempio", Label("TestoChiSiamo"));
		Assert.Equal(NGUIText.Alignment.Justified, Obj("TestoChiSiamo").GetComponent<UILabel>().alignment);
		Do("Orario");
		// Orario reuses the ChiSiamo label but centres it; the alignment follows whichever text
		// was asked for.
		Assert.Equal(NGUIText.Alignment.Center, Obj("TestoChiSiamo").GetComponent<UILabel>().alignment);
		Do("Servizi");
		Assert.StartsWith("- Patenti A e B", Label("TestoChiSiamo"));
		Do("ChiSiamoEsci");
		// Closing runs an animation first, so the window stays up until half a second of frames
		// has passed.
		Assert.True(Shown("MessageChiSiamo"));
		Run(0.5);
		Assert.False(Shown("MessageChiSiamo"));
		Do("Contatti");
		Do("key Escape");
		Run(0.5);
		Assert.False(Shown("MessageContatti"));
		Do("ApreIndirizzo");
		Assert.True(Shown("MessageBox"));
		Assert.StartsWith("Sede: Via Roma 1", Label("MessageBoxText"));
		// The address box has no active OK button; tapping the text itself dials the number.
		Assert.False(Obj("ButtonOk").GetComponent<UIButton>().isEnabled);
		Do("MessageBoxText");
		Assert.Contains("[url] tel:0123456789\n", Out);
	}

	[Fact]
	public void LinksOpenTheSchoolAddresses()
	{
		Play();
		foreach (string link in new[] { "ApreFacebook", "ApreWeb", "ChiamaTel", "InviaEmail" }) Do(link);
		Assert.Contains("[url] https://social.example/autoscuolaesempio\n[url] http://www.autoscuola-esempio.example\n[url] tel: 0123456789 //\n"
			+ "[url] mailto:info@autoscuola-esempio.example?subject=da%20Mia%20App%20Scuola%20Guida&body=Messaggio%0D%0A", Out);
	}

	[Fact]
	public void MessageFormChecksNameEmailMessageAndPrivacyInOrder()
	{
		Play();
		Do("Messaggio");
		Do("OggettoSuonoOn");
		Do("SalvaImpostazioneAudio");
		// Each press stops at the first field still empty, in this order, and the next field is
		// typed only after its message is checked. The last step types nothing because privacy is
		// a checkbox.
		string[] expected = { "Inserire Il nome", "Inserire I'email", "Inserire Il messaggio", "Bisogna spuntare" };
		string[] fields = { "MessaggioNome Mario", "MessaggioEmail mario@example.com", "MessaggioMessaggio Ciao", "" };
		for (int i = 0; i < 4; i++)
		{
			Do("InviaMessaggioEmail");
			Assert.StartsWith(expected[i], Label("MessageBoxText"));
			if (fields[i] != "") Do("type " + fields[i]);
		}
		// Sound was switched on and saved above, so each of the four refusals plays the error
		// sound.
		Assert.Equal(4, Out.Split("[sound] SuonoErrore").Length - 1);
		Do("ChkPrivacy");
		Do("InviaMessaggioEmail");
		Assert.Contains("[url] mailto:info@autoscuola-esempio.example?subject=da%20Mia%20App%20Scuola%20Guida&body=Nome%20Cognome%3A%20Mario%0D%0AEmail%3A%20mario%40example.com", Out);
	}

	[Fact]
	public void SettingsAndCredentialsAreSavedAndShownAgain()
	{
		Play();
		Assert.False(Obj("OggettoSuonoOn").GetComponent<UIToggle>().value);
		Do("OggettoSuonoOn");
		Do("SalvaImpostazioneAudio");
		Do("type LoginCAS CAS123");
		// The email is typed with spaces around it and comes back without them after the reload;
		// the booking URL escapes @, & and the space.
		Do("type LoginEmail  allievo@example.com ");
		Do("type LoginPassword a&b c");
		Do("SalvaDatiConnessione");
		Assert.Equal("Dati Salvati", Label("MessageBoxText"));
		Do("OggettoVerAula");
		Do("CambiaImpostazioneAula");
		Assert.Equal(("Username Autoscuola", false), (Label("DescrizioneUserName"), Shown("TitoloSetup")));
		Do("SetupEsci");
		// Leaving setup without saving puts the classroom toggle back to its saved off state.
		Assert.False(Obj("OggettoVerAula").GetComponent<UIToggle>().value);
		Engine.Load("Main");
		Engine.Frame();
		Assert.Equal(("CAS123", "allievo@example.com", true), (Obj("LoginCAS").GetComponent<UIInput>().value, Obj("LoginEmail").GetComponent<UIInput>().value, Obj("OggettoSuonoOn").GetComponent<UIToggle>().value));
		Do("PrenotazioneGuide");
		Assert.Contains("AppuntamentiDaApp.php?LoginCAS=CAS123&LoginEmail=allievo%40example.com&LoginPassword=a%26b%20c\n", Out);
	}

	[Fact]
	public void MenusPanelAndBackKey()
	{
		Play();
		Do("ScuolaGuida");
		Run(1);
		// One second lets the panel slide below -0.9; the Escape below closes setup and brings the
		// panel back to 0.
		Assert.True(Obj("PanelloScorrevole").transform.position.y < -0.9f);
		Do("Setup");
		Do("key Escape");
		Run(1);
		Assert.Equal((false, 0f), (Shown("MessageSetup"), Obj("PanelloScorrevole").transform.position.y));
		// With the manual turned off, the Manuale button becomes the email contact and opens the
		// message window without leaving Main.
		GlobalGen.instance.ConManuale = false;
		Engine.Load("Main");
		Engine.Frame();
		Assert.Equal("Contatto Email", Label("LabelButtonMessaggio"));
		Do("Manuale");
		Assert.Equal(("Main", true), (Engine.activeScene, Shown("MessageMessaggio")));
		Do("Utility");
		Assert.Equal("MenuUtility", Engine.activeScene);
	}

	[Fact]
	public void StyleFileSkinsTheMenu()
	{
		Play();
		Assert.Equal(("wood-pattern", "btn_bianco_fx", "btn_asfalto"), (Obj("sfondo1").GetComponent<UISprite>().spriteName, Obj("button1").GetComponent<UISprite>().spriteName, Obj("Interno").GetComponent<UISprite>().spriteName));
		GlobalGen g = GlobalGen.instance;
		(g.StileSfondo, g.StileBottoni, g.StileInternoBottoni, g.NascondiBordoBottone) = (2, 2, 2, true);
		Engine.Load("Main");
		Engine.Frame();
		UISprite interno = Obj("button8").transform.GetChild(0).GetComponent<UISprite>();
		Assert.Equal(("pelle-bianca", "btn_bianco_fx_2", "btn_pelle", "cucitura", "pun_pel"), (Obj("sfondo6").GetComponent<UISprite>().spriteName, Obj("button8").GetComponent<UISprite>().spriteName, interno.spriteName, Obj("cucitura1").GetComponent<UISprite>().spriteName, Obj("punto1").GetComponent<UISprite>().spriteName));
		Assert.Equal((g.ColoreSfondoBottPelle, g.ColoreSfondoPelle, 1.11f), (interno.color, Obj("sfondoInMovimento").GetComponent<UISprite>().color, interno.transform.localScale.x));
		(g.StileSfondo, g.StileInternoBottoni) = (1, 0);
		Engine.Load("Main");
		Engine.Frame();
		Assert.Equal(("sfo_silver", "sfo_silver_senza", "", 0f), (Obj("sfondoInMovimento").GetComponent<UISprite>().spriteName, Obj("sfondo2").GetComponent<UISprite>().spriteName, Obj("Interno").GetComponent<UISprite>().spriteName, Obj("sfondoVel1").GetComponent<UISprite>().color.a));
	}
}
