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
		Script<MenuMain>("ScriptPrincipali");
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
		Topics(Get("PerArgomentoGrid"));
		Script<MenuQuiz>("MenuQuiz");
		Script<StyleAppMenuQuiz>("MenuQuiz");
	}

	static void MenuGuidaScene()
	{
		Begin();
		Topics(Get("ManualeGrid"));
		Window("WindowPerArgomento", "ArgomentoGrid");
		Window("WindowElenco", "ElencoGrid");
		Get("TestoDettaglio").transform.parent = O("Scorrimento", Get("WindowDettaglio").transform, typeof(UIScrollView)).transform;
		GameObject foto = Get("Foto");
		W("Immagine", foto.transform);
		for (int i = 1; i <= 5; i++) W("Etichetta", W("Miniatura" + i, foto.transform).transform);
		named["Prefab00"] = Row("Prefab00", null);
		Script<MenuManuale>("MenuManuale");
		Script<StyleAppMenuGuida>("MenuManuale");
	}

	static void MenuUtilityScene()
	{
		Begin();
		GameObject grid = named["Grid"] = O("Grid", O("Scorrimento", null, typeof(UIScrollView)).transform, typeof(UIGrid));
		string[] voci = { "CalcoloPassaggio", "Passaggio di Proprieta'", "AlcolTest", "Alcol Test", "ListaAuto", "Lista Auto", "PuntiPatente", "Punti Patente", "PreventivoAss", "Preventivo Assicurazione", "BolloAuto", "Bollo Auto" };
		for (int i = 0; i < voci.Length; i += 2) W("Testo", O(voci[i], grid.transform).transform).GetComponent<UILabel>().text = voci[i + 1];
		Get("VerticalScrollTrucchiVid").AddComponent<UIScrollBar>();
		for (int i = 0; i <= 20; i++)
		{
			GameObject voce = O(i.ToString(), Get("GridVideo").transform);
			W("Link", W("Titolo", voce.transform).transform);
			voce.SetActive(i < 6);
		}
		Script<MenuUtility>("MenuUtility");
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

	static void Topics(GameObject grid)
	{
		grid.AddComponent<UIGrid>();
		for (int i = 1; i <= 25; i++) Row(i.ToString(), grid.transform);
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
