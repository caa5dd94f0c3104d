/*
 * Tests the app's start-up from the Splash scene against the stub server. The update list decides
 * whether a newer database is downloaded, which block message is shown and kept, and which ad
 * settings are stored. Each test checks labels, PlayerPrefs, GlobalGen's state, the local database
 * and the scene reached.
 */
using System.IO;
using SQLite;
using UnityEngine;
using Xunit;

public class AvvioTests : Scena
{
	[Fact]
	public void StartShowsTheSplashThenMainWithTheSchoolTextsAndUnsentSheets()
	{
		// Of these three sheets, the two whose first argument is 0 are the ones "2 Schede da
		// Inviare" counts.
		Sheet(0, 10, 8);
		Sheet(0, 5, 5);
		Sheet(1, 5, 5);
		Engine.Load("Splash");
		Run(0.1);
		Assert.Equal("Ver. 1.0 - db. 1", Label("OggettoDbVer"));
		Assert.Equal("Logo", Obj("Logo").GetComponent<UITexture>().mainTexture.name);
		// Four more seconds still leave the Splash on screen, with the jingle already played.
		Run(4);
		Assert.Equal("Splash", Engine.activeScene);
		Assert.Contains("[sound] Jingle", Out);
		Until(() => Engine.activeScene == "Main");
		Engine.Frame();
		Assert.Equal(("012 345 6789", "La nostra aula", "Cliccare per indirizzi e Numeri Tel."), (Label("TestoTelefono"), Label("TitoloImm3"), Label("TestoIndirizzo")));
		Assert.Equal(("2 Schede da Inviare", "2"), (Label("SchedeDaInviare"), Label("NumeroSchedeDaInviare")));
		Assert.Equal("02", Obj("Foto2").GetComponent<UITexture>().mainTexture.name);
	}

	[Fact]
	public void NewerDatabaseIsDownloadedWithTheListSettings()
	{
		// The server gets a copy of the shipped database with topic 1 changed. Finding that text
		// locally proves the download replaced the old file.
		File.Copy(Path.Combine(root, "src/StreamingAssets/basedati.db"), Path.Combine(serverData, "UpgradeApp/nuovo.db"));
		using (var nuovo = new SQLiteConnection(Path.Combine(serverData, "UpgradeApp/nuovo.db")))
			nuovo.Execute("UPDATE ARGOMENTI SET testo = ? WHERE _id = 1", "Argomento aggiornato");
		// The stub server answers by path whatever the host, so this address is served from
		// serverData/UpgradeApp.
		List("com.app.TuaAppScuolaGuida.xml", 2, "http://updates.example/UpgradeApp/nuovo.db", "");
		Splash();
		bool barShown = false;
		// The |= remembers whether the progress bar appeared in any frame. The wait ends once it
		// had appeared and the update was over.
		Until(() => (barShown |= Shown("ProgressBar")) && !GlobalGen.instance.InAggiornamentoDB);
		Assert.False(Shown("ProgressBar"));
		Assert.Equal("Ver. 1.0 - db. 2 rem.", Label("OggettoDbVer"));
		Assert.Equal((2, 3, 2), (PlayerPrefs.GetInt("LastDbVer"), PlayerPrefs.GetInt("ManualeFreqPub_AND"), GlobalGen.instance.TipoPub_AND));
		Assert.Equal("Argomento aggiornato", Db().Get<ARGOMENTI>(1).testo);
		Until(() => Engine.activeScene == "Main");
	}

	[Fact]
	public void DatabaseNotNewerThanTheLastOneIsNotDownloaded()
	{
		PlayerPrefs.SetInt("LastDbVer", 3);
		List("com.app.TuaAppScuolaGuida.xml", 3, "http://updates.example/UpgradeApp/nuovo.db", "");
		Splash();
		Until(() => !GlobalGen.instance.InAggiornamentoDB);
		Assert.Equal("Ver. 1.0 - db. 3 rem.", Label("OggettoDbVer"));
		// A failed download puts its error in Presenta (see FailedDownloadShowsItsErrorAndGoesOn),
		// so no 404 means no download was tried for version 3.
		Assert.DoesNotContain("404", Label("Presenta"));
	}

	[Fact]
	public void BlockMessageKeepsTheSplashUntilSblocco()
	{
		List("com.app.TuaAppScuolaGuida.xml", 1, "", "Servizio sospeso");
		Engine.Load("Splash");
		Run(10);
		Do("Esci");
		Assert.Equal(("Splash", "Servizio sospeso", "Servizio sospeso"), (Engine.activeScene, Label("Presenta"), PlayerPrefs.GetString("MessaggioBlocco")));
		List("com.app.TuaAppScuolaGuida.xml", 1, "", "sblocco");
		// PlayerPrefs stay in the persistent folder's file, so after the reset the stored block
		// message is shown on the first frame, before the new list's "sblocco" clears it.
		Engine.Reset();
		Engine.Load("Splash");
		Engine.Frame();
		Assert.Equal("Servizio sospeso", Label("Presenta"));
		Until(() => Engine.activeScene == "Main");
		Assert.Equal("", PlayerPrefs.GetString("MessaggioBlocco"));
	}

	[Fact]
	public void WithoutTheBundleListTheGenericOneIsRead()
	{
		List("TUA_APP_SCUOLA_GUIDA.XML", 1, "", "", adMob: false);
		Splash();
		Until(() => !GlobalGen.instance.InAggiornamentoDB);
		Assert.False(GlobalGen.instance.AdMobAttivo);
		// The default of 1 means that 0 proves the generic list's value was written.
		Assert.Equal(0, PlayerPrefs.GetInt("AdMobAttivo", 1));
	}

	[Fact]
	public void FailedDownloadShowsItsErrorAndGoesOn()
	{
		List("com.app.TuaAppScuolaGuida.xml", 2, "http://updates.example/UpgradeApp/manca.db", "");
		Splash();
		Until(() => !GlobalGen.instance.InAggiornamentoDB);
		// The server has no manca.db and returns 404. The stub WWW turns that into "404 Not
		// Found", and LastDbVer stays 0.
		Assert.Equal(("404 Not Found", 0), (Label("Presenta"), PlayerPrefs.GetInt("LastDbVer")));
		Until(() => Engine.activeScene == "Main");
	}

	[Fact]
	public void AnnullaAggiornamentoStopsTheUpdateAndEsciSkipsOnceItEnded()
	{
		List("com.app.TuaAppScuolaGuida.xml", 2, "http://updates.example/UpgradeApp/nuovo.db", "Servizio sospeso");
		Splash();
		Do("Esci", 0);
		Do("AnnullaAggiornamento");
		// Cancelling leaves the Splash, clears the block message and keeps LastDbVer at 0. The
		// next Esci then reaches Main.
		Assert.Equal(("Splash", "", 0), (Engine.activeScene, GlobalGen.instance.MessaggioBlocco, PlayerPrefs.GetInt("LastDbVer")));
		Do("Esci");
		Assert.Equal("Main", Engine.activeScene);
	}
}
