/*
 * Walks the manual menu: the topic list with optional wrong-answer scores, the lock on topics
 * before activation, the chapter and entry lists, the detail page with its figures, and the
 * interstitial counter. Open and Chapters reach a topic's content by calling the menu's private
 * loader directly, and Rows flattens a grid for comparison.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using TalroDor.Ads;
using UnityEngine;
using Xunit;

public class ManualeTests : Scena
{
	MenuManuale menu;

	void Open()
	{
		Play();
		Do("Manuale", 2);
		menu = Obj("MenuManuale").GetComponent<MenuManuale>();
	}

	static string[] Rows(GameObject grid)
	{
		// Each row is read as its object name followed by its first child's label text, in grid
		// order.
		return grid.transform.Cast<Transform>().Select(t => t.name + " " + t.GetChild(0).GetComponent<UILabel>().text).ToArray();
	}

	// What a topic's row opens once the app is activated: reached here directly, behind the lock.
	void Chapters(string topic)
	{
		NGUITools.SetActive(menu.WindowPerArgomento, true);
		// The coroutine is private, so it is found by reflection and started on the menu itself;
		// one frame then lets it fill the grid.
		menu.StartCoroutine((IEnumerator)typeof(MenuManuale).GetMethod("caricaPerArgomento", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { Obj(topic) }));
		Engine.Frame();
	}

	[Fact]
	public void TopicsBannerAndTheActivationLock()
	{
		Open();
		Assert.Equal(("MenuGuida", "Segnali di pericolo", false, true), (Engine.activeScene, Obj("2").transform.GetChild(0).GetComponent<UILabel>().text, Obj("2").transform.GetChild(1).gameObject.activeSelf, AdsManager.instance.bannerShown));
		Do("CaricaPerArgomento 2");
		Assert.Equal((true, false), (Shown("MessageBox"), Shown("WindowPerArgomento")));
		Assert.StartsWith("Per Attivare questa Funzione", Label("MessageBoxText"));
		Do("CaricaElenco 3");
		Do("AggiornaDatabaseRemoto");
		Assert.Equal((false, 0), (Shown("WindowElenco"), menu.ElencoGrid.transform.childCount));
		// Both commands only leave a player note, so the entry window stays closed and its grid
		// empty.
		Assert.Contains("? no button on screen calls CaricaElenco 3\n? nothing here is called AggiornaDatabaseRemoto\n", Out);
		Do("key Escape", 2);
		Assert.Equal(("Main", false), (Engine.activeScene, AdsManager.instance.bannerShown));
	}

	[Fact]
	public void ScoresShownWhenSet()
	{
		Sheet(0, 10, 8);
		Play();
		GlobalGen.instance.MostraPercentualeManuale = true;
		Do("Manuale", 2);
		UILabel score = Obj("1").transform.GetChild(1).GetComponent<UILabel>();
		// Topic 1 had 8 right of 10, so its 2 wrong show as 20%; topic 2 has no sheet, so its
		// label is empty and its third child hidden.
		Assert.Equal(("20%", "", false), (score.text, Obj("2").transform.GetChild(1).GetComponent<UILabel>().text, Obj("2").transform.GetChild(2).gameObject.activeSelf));
		Assert.True(score.color.r > 1f);
	}

	[Fact]
	public void ChaptersEntriesAndTheSingleChapterShortcut()
	{
		Open();
		Chapters("2");
		Assert.Equal(new[] { "2 Segnali di pericolo: forma e colori", "3 Curve, incroci e passaggi a livello", "4 Altri pericoli" }, Rows(menu.ArgomentoGrid));
		Assert.Equal("Segnali di pericolo", Obj("WindowPerArgomento").transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text);
		Do("CaricaElenco 3");
		Assert.Equal(new[] { "6 Curva pericolosa", "7 Passaggio a livello" }, Rows(menu.ElencoGrid));
		Do("BackElenco", 30);
		Assert.Equal((false, true, 0), (Shown("WindowElenco"), Shown("WindowPerArgomento"), menu.ElencoGrid.transform.childCount));
		Do("BackPerArgomento", 30);
		// Topic 1 has a single chapter, so loading it skips the chapter list and opens its three
		// entries straight away.
		Chapters("1");
		Assert.Equal((true, 3), (Shown("WindowElenco"), menu.ElencoGrid.transform.childCount));
		Do("key Escape", 30);
		Assert.Equal((false, false, 0), (Shown("WindowElenco"), Shown("WindowPerArgomento"), menu.ArgomentoGrid.transform.childCount));
	}

	[Fact]
	public void DetailWithFiguresImageSwitchAndUpDown()
	{
		Open();
		Chapters("1");
		Do("CaricaDettaglio 3");
		Assert.Equal(("Banchina", "Fig. 003", true), (Label("TitoloDettaglio"), Label("TestoFig"), Shown("TestoFig")));
		Transform foto = Obj("Foto").transform;
		Assert.Equal(new[] { "003", "004", "005", "006", "007" }, Enumerable.Range(1, 5).Select(i => foto.GetChild(i).name + foto.GetChild(i).GetChild(0).GetComponent<UILabel>().text.Substring(3)));
		Do("CaricaImmagine 005");
		Assert.Equal("Fig. 005", Label("TestoFig"));
		Do("CaricaDettaglioUp");
		// An entry with fewer figures renames its spare slots to "0" and hides their caption
		// child.
		Assert.Equal(("Corsia", "Fig. 001", "0", false), (Label("TitoloDettaglio"), Label("TestoFig"), foto.GetChild(3).name, foto.GetChild(3).GetChild(0).gameObject.activeSelf));
		Do("CaricaDettaglioUp");
		Do("CaricaDettaglioUp");
		// Carreggiata has no figures: the caption is hidden and even the first slot is named "0".
		Assert.Equal(("Carreggiata", false, "0"), (Label("TitoloDettaglio"), Shown("TestoFig"), foto.GetChild(1).name));
		Do("CaricaImmagine 0");
		Assert.False(Shown("TestoFig"));
		// Down from Carreggiata returns to Corsia, so the last Up stayed on the first entry rather
		// than moving past it.
		Do("CaricaDettaglioDown");
		Assert.Equal("Corsia", Label("TitoloDettaglio"));
		Do("BackDettaglio", 30);
		Assert.Equal((false, true), (Shown("WindowDettaglio"), Shown("WindowElenco")));
	}

	[Fact]
	public void AnAdEveryNDetails()
	{
		Open();
		Chapters("1");
		(GlobalGen.instance.ManualeFreqPub_AND, GlobalGen.instance.TipoPub_AND) = (2, 1);
		Do("CaricaDettaglio 1");
		Assert.Equal(1, PlayerPrefs.GetInt("ManualeVisto"));
		Do("CaricaDettaglio 2");
		GlobalGen.instance.TipoPub_AND = 2;
		Do("CaricaDettaglio 1");
		Do("CaricaDettaglio 2");
		Assert.Equal(0, PlayerPrefs.GetInt("ManualeVisto"));
		Assert.Contains("[ads] interstitial shown\n[log] Interstitial mostrato", Out);
		Assert.Contains("[ads] video interstitial shown\n[log] video mostrato", Out);
		// Splitting gives one piece more than there are matches, and one more [ads] line comes
		// before the details, so the result counts the two ads.
		Assert.Equal(2, Out.Split("[ads] ").Length - 2);
	}
}
