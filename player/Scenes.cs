// The scenes of the app as the player builds them, where Unity would load its scene files: the objects that the
// scripts' fields and look-ups need, named after the fields, and the values the scenes set in the inspector.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	static Dictionary<string, GameObject> named;

	// The scripts whose public methods the scenes' buttons call.
	public static readonly Type[] screens = { typeof(SplashScreen), typeof(Upgrade), typeof(MenuMain), typeof(MenuQuiz), typeof(MenuManuale), typeof(MenuUtility), typeof(Timer) };

	public static void Register()
	{
		Engine.scenes["Splash"] = SplashScene;
		Engine.scenes["Main"] = MainScene;
		Engine.scenes["MenuQuiz"] = MenuQuizScene;
		Engine.scenes["MenuGuida"] = MenuGuidaScene;
		Engine.scenes["MenuUtility"] = MenuUtilityScene;
		Engine.scenes["Quiz"] = QuizScene;
		Engine.scenes["AdsDemo"] = AdsDemoScene;
		Engine.scenes["Test"] = TestScene;
	}

	static void SplashScene()
	{
		Begin();
		GlobalGen gen = Script<GlobalGen>("GlobalGen");
		gen.Volume = 0.8f;
		gen.VersioneDb = 1;
		gen.ColoreSfondoPelle = new Color(0.55f, 0.35f, 0.2f, 1f);
		gen.ColoreSfondoBottPelle = new Color(0.45f, 0.25f, 0.15f, 1f);
		foreach (FieldInfo f in typeof(GlobalGen).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(gen, new AudioClip { name = f.Name });
		O("MyUnitySingleton", null, typeof(AudioSource)).AddComponent<MyUnitySingleton>();
		named["SplashScreen"] = O("SplashScreen", null, typeof(AudioSource));
		Script<SplashScreen>("SplashScreen").AClip = gen.Jingle;
		Get("ProgressBar").AddComponent<UISlider>();
		Script<Upgrade>("Upgrade");
	}

	static void MainScene()
	{
		Begin();
		foreach (string n in new[] { "LoginCAS", "LoginEmail", "LoginPassword" }) Get(n).AddComponent<UIInput>();
		foreach (string n in new[] { "OggettoSuonoOn", "OggettoVerAula", "ChkPrivacy" }) Get(n).AddComponent<UIToggle>();
		Get("SchedeDaInviare").transform.parent = O("RiquadroSchede", null).transform;
		Get("NumeroSchedeDaInviare").transform.parent = O("FumettoSchede", null).transform;
		Get("MessageBoxText").AddComponent<ClickUILabel>();
		MenuMain menu = Script<MenuMain>("ScriptPrincipali");
		Wire(menu.OggettoSuonoOn, menu, "SalvaImpostazioneAudio");
		Wire(menu.OggettoVerAula, menu, "CambiaImpostazioneAula");
		foreach (GameObject toggle in new[] { menu.OggettoSuonoOn, menu.OggettoVerAula, menu.ChkPrivacy }) Wire(toggle, menu, "EffettiSonori");
		Script<StyleApp>("ScriptPrincipali");
		Script<CaricaFotoPersonalizzazione>("ScriptPrincipali");
		Script<Global>("ScriptPrincipali");
		for (int i = 1; i <= 8; i++) W("Interno", Get("button" + i).transform);
	}

	static void MenuQuizScene()
	{
		Begin();
		foreach (string n in new[] { "LoginCAS", "LoginEmail", "LoginPassword" }) Get(n).AddComponent<UIInput>();
		Get("OggettoSpuntaLogin").AddComponent<UIToggle>();
		Get("PerArgomentoGrid").transform.parent = Get("WindowPerArgomento").transform;
		MenuQuiz menu = Script<MenuQuiz>("MenuQuiz");
		Topics(menu.PerArgomentoGrid, menu, "EsamePerArgomento");
		Script<StyleAppMenuQuiz>("MenuQuiz");
	}

	static void MenuGuidaScene()
	{
		Begin();
		Window("WindowPerArgomento", "ArgomentoGrid");
		Window("WindowElenco", "ElencoGrid");
		Transform dettaglio = Get("WindowDettaglio").transform;
		Get("TestoDettaglio").transform.parent = O("Scorrimento", dettaglio, typeof(UIScrollView)).transform;
		foreach (string n in new[] { "TitoloDettaglio", "TestoFig", "Foto" }) Get(n).transform.parent = dettaglio;
		named["Prefab00"] = Row("Prefab00", null);
		MenuManuale menu = Script<MenuManuale>("MenuManuale");
		Topics(menu.ManualeGrid, menu, "CaricaPerArgomento");
		W("Immagine", menu.Foto.transform);
		for (int i = 1; i <= 5; i++)
		{
			GameObject miniatura = W("Miniatura" + i, menu.Foto.transform);
			W("Etichetta", miniatura.transform);
			Wire(miniatura, menu, "CaricaImmagine");
		}
		Wire(W("Su", dettaglio), menu, "CaricaDettaglioUp");
		Wire(W("Giu", dettaglio), menu, "CaricaDettaglioDown");
		Script<StyleAppMenuGuida>("MenuManuale");
	}

	static void MenuUtilityScene()
	{
		Begin();
		GameObject grid = named["Grid"] = O("Grid", O("Scorrimento", null, typeof(UIScrollView)).transform, typeof(UIGrid));
		string[] voci = { "CalcoloPassaggio", "Passaggio di Proprieta'", "AlcolTest", "Alcol Test", "ListaAuto", "Lista Auto", "PuntiPatente", "Punti Patente", "PreventivoAss", "Preventivo Assicurazione", "BolloAuto", "Bollo Auto" };
		for (int i = 0; i < voci.Length; i += 2) W("Testo", O(voci[i], grid.transform).transform).GetComponent<UILabel>().text = voci[i + 1];
		Get("VerticalScrollTrucchiVid").AddComponent<UIScrollBar>();
		Get("GridVideo").transform.parent = Get("MessageTrucchiVideo").transform;
		MenuUtility menu = Script<MenuUtility>("MenuUtility");
		for (int i = 0; i <= 20; i++)
		{
			GameObject voce = W(i.ToString(), menu.GridVideo.transform);
			W("Link", W("Titolo", voce.transform).transform);
			Wire(voce, menu, "PulsantePremuto");
			voce.SetActive(i < 6);
		}
		Script<StyleAppUtility>("MenuUtility");
	}

	static void QuizScene()
	{
		Begin();
		Script<Timer>("Quiz");
		Script<StyleAppQuiz>("Quiz");
		Script<Global>("Quiz");
	}

	static void AdsDemoScene()
	{
		Begin();
		foreach (Type t in new[] { typeof(ButtonShowBanner), typeof(ButtonHideBanner), typeof(ButtonDestroyBanner), typeof(ButtonShowInterstitial), typeof(ButtonShowVideoIntertitial), typeof(ButtonShowRewardedVideo), typeof(ButtonReloadScene) })
		{
			GameObject button = O(t.Name, null, typeof(Button));
			O("Text", button.transform, typeof(Text));
			button.AddComponent(t);
		}
	}

	static void TestScene()
	{
		Begin();
		Script<Test>("Test");
		Script<TestWebSoap>("TestWebSoap");
		Script<TestWebSoapProte>("TestWebSoapProte");
	}

	// Every scene's camera takes screenshots.
	static void Begin()
	{
		named = new Dictionary<string, GameObject>();
		Script<ScreenShot>("Camera");
	}

	public static GameObject O(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// A widget as the scenes' NGUI objects are: label, sprite, button, texture, and the animator of a window.
	static GameObject W(string name, Transform parent = null)
	{
		return O(name, parent, typeof(UILabel), typeof(UISprite), typeof(UIButton), typeof(UITexture), typeof(Animator));
	}

	// The scene's object of that name, made as a widget when a field first names it.
	static GameObject Get(string name)
	{
		GameObject go;
		if (!named.TryGetValue(name, out go)) named[name] = go = W(name);
		return go;
	}

	// The script on the object of that name, its fields given the scene's objects of their names.
	static T Script<T>(string holder) where T : MonoBehaviour
	{
		GameObject go;
		if (!named.TryGetValue(holder, out go)) named[holder] = go = O(holder, null);
		T script = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Get(f.Name));
			else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(script, Get(f.Name).GetComponent(f.FieldType.Name));
		return script;
	}

	// A topic's row, as in the grids and in Prefab00: its title (with the icon under it), score, bar and button.
	public static GameObject Row(string name, Transform parent)
	{
		GameObject row = O(name, parent);
		W("Icona", W("Testo", row.transform).transform);
		W("Percentuale", row.transform);
		W("Barra", row.transform);
		W("Button", row.transform);
		return row;
	}

	// The 25 topics' rows, each row's button calling the method on it.
	static void Topics(GameObject grid, MonoBehaviour menu, string method)
	{
		grid.AddComponent<UIGrid>();
		for (int i = 1; i <= 25; i++)
		{
			GameObject row = Row(i.ToString(), grid.transform);
			Wire(row.transform.FindChild("Button").gameObject, menu, method, row);
		}
	}

	// The button's click calls the script's method, on the object given or on the button itself.
	static void Wire(GameObject button, MonoBehaviour script, string method, GameObject argument = null)
	{
		EventDelegate call = new EventDelegate(script, method);
		if (call.parameters.Length > 0) call.parameters[0].obj = argument ?? button;
		button.GetComponent<UIButton>().onClick.Add(call);
	}

	// A window with its title, and its list: a grid named as NGUI names it, in a scroll view beside a scroll bar.
	static void Window(string name, string grid)
	{
		Transform window = Get(name).transform;
		W("Testo", W("Titolo", window).transform);
		named[grid] = O("UIGrid", O("Scorrimento", window, typeof(UIScrollView)).transform, typeof(UIGrid));
		O("VerticalScrollBar", window, typeof(UIScrollBar));
	}
}
