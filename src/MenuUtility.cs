/*
 * Runs a utility menu screen built with NGUI. On start it shows a banner ad when ads are enabled
 * and hides the browser window and the video-tips panel. For one bundle identifier it relabels
 * grid entries; for another, a coroutine removes two entries before the grid is laid out again.
 * Button handlers open external links, fill and show the video-tips list, or play a close
 * animation and then hide a panel after a half-second coroutine. Sounds go through the persistent
 * MyUnitySingleton, settings are read from GlobalGen.instance, and a static helper checks
 * connectivity by fetching the start of a web page.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Collections;
using TalroDor.Ads;


public class MenuUtility : MonoBehaviour {

	// Attenzione : La Prima Windows deve sempre essere quella in alto
	// 2^ finestrella come proprietà
	public GameObject BottonePrimaWindow;
    /// <summary>
    /// Moved to the world origin and hidden in Start; BackBrowser animates it closed and hides it.
    /// </summary>
    public GameObject WindowBrowser;
    public GameObject OggettoBrowser;
	public GameObject OggettoMessaggio;
	public GameObject OggettoTitolo;
	/// <summary>
	/// Children are looked up by name (CalcoloPassaggio, AlcolTest, ListaAuto, PuntiPatente,
	/// PreventivoAss), and the grid's parent must carry a UIScrollView, so renaming or re-parenting
	/// in the scene breaks Start and EliminaElementiGrid.
	/// </summary>
	public GameObject Grid;
	/// <summary>
	/// Video needs at least 21 children, each with a first child holding a UILabel, which in turn
	/// has a first child with a UILabel.
	/// </summary>
	public GameObject GridVideo;

	public GameObject MessageTrucchiVideo;
	/// <summary>
	/// Must carry a UIScrollBar, which Video resets to the top.
	/// </summary>
	public GameObject VerticalScrollTrucchiVid;

    /// <summary>
    /// Stays null if the window has no Animator; BackBrowser then skips the trigger and only hides
    /// the window after the delay.
    /// </summary>
    Animator animatorWindows;
	Animator animatorTrucchi;
	/// <summary>
	/// Hashed once and shared by both animators, so both controllers need a trigger parameter named
	/// Chiudi.
	/// </summary>
	int chiudiHash = Animator.StringToHash("Chiudi"); 

	void Start () {
		
		// Back hides the banner under the same condition, so the two checks must stay in step or
		// the banner is left showing or hidden wrongly.
		if (!(GlobalGen.instance.SenzaPubblicita) && GlobalGen.instance.AdMobAttivo)
		{
			// AD
			AdsManager.instance.ShowBanner();
		}

        if (WindowBrowser)
        {
            // The position is reset before the window is deactivated, so it is at the origin when
            // it is next activated.
            WindowBrowser.transform.position = new Vector3(0, 0, 0);
            NGUITools.SetActive(WindowBrowser, false);
            animatorWindows = WindowBrowser.GetComponent<Animator>();
        }

		if (MessageTrucchiVideo)
		{
			NGUITools.SetActive(MessageTrucchiVideo, false);
			// Read after the panel is deactivated; GetComponent still finds components on inactive
			// objects.
			animatorTrucchi = MessageTrucchiVideo.GetComponent<Animator>();
		}
		
		// Only this bundle identifier relabels five entries, matching the different links that the
		// handlers below open for it; a missing child name makes FindChild return null and throws
		// here.
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			// Cambio descrizioni
			Grid.transform.FindChild("CalcoloPassaggio").GetChild(0).GetComponent<UILabel>().text = "Auto Neopatentati";
			Grid.transform.FindChild("AlcolTest").GetChild(0).GetComponent<UILabel>().text = "Punti e Scadenza Patente";
			Grid.transform.FindChild("ListaAuto").GetChild(0).GetComponent<UILabel>().text = "Tabella Decurtazione Punti";
			Grid.transform.FindChild("PuntiPatente").GetChild(0).GetComponent<UILabel>().text = "ACI";
			Grid.transform.FindChild("PreventivoAss").GetChild(0).GetComponent<UILabel>().text = "Preventivi Assicurazione";

		}

		// Elimina
		StartCoroutine("EliminaElementiGrid");
	}

	/// <summary>
	/// Runs for every bundle, but only the PatenteWeb bundle loses entries; the relayout below
	/// always happens.
	/// </summary>
	IEnumerator EliminaElementiGrid()
	{
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaPatenteWeb")
		{
			GameObject go = Grid.transform.FindChild("CalcoloPassaggio").gameObject;
			// Detaching first takes the entry out of the grid's children, so the reposition below
			// lays out only the remaining entries.
			go.transform.parent = null;
			DestroyImmediate(go);
			
			go = Grid.transform.FindChild("PreventivoAss").gameObject;
			go.transform.parent = null;
			DestroyImmediate(go);
		}

		// Waiting to the end of the frame lets the removals and label changes settle before the
		// grid is repositioned.
		yield return new WaitForEndOfFrame();
		Grid.GetComponent<UIGrid>().Reposition();
		// ResetPosition scrolls the view back to its start after the entries move.
		Grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		// Shifts the scroll view's parent down by a fixed offset once, after the reset, each time
		// this scene starts.
		Grid.transform.parent.position = new Vector3(Grid.transform.parent.position.x, Grid.transform.parent.position.y - 0.4305556f, Grid.transform.parent.position.z);
        
	}

	public void Back()
	{
		// The sound below still plays, because MyUnitySingleton is kept across scene loads.
		Application.LoadLevel("Main");
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);
		
		if (!(GlobalGen.instance.SenzaPubblicita) && GlobalGen.instance.AdMobAttivo)
		{
			// AD
			AdsManager.instance.HideBanner();
		}

	}
	
	// Carica URL selezionato
	public void PulsantePremuto(GameObject testo)
	{
		// The page is chosen by the name of the pressed object; for example, an object named 3
		// opens the tutorial page ending in VTutorial3.php.
		Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial" + testo.transform.name + ".php");
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);

	}


	/// <summary>
	/// Fills children 0 to 20, putting the title in the outer label and the link text in the nested
	/// label. It then activates children 6 to 20 (0 to 5 keep their scene state), opens the panel,
	/// scrolls it to the top and hides the first-window button.
	/// </summary>
	public void Video()
	{
		GridVideo.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "Come Parcheggiare";
		GridVideo.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial0.php";
		
		GridVideo.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "Controllo livello olio motore";
		GridVideo.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial1.php";

		GridVideo.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "Pressione pneumatici";
		GridVideo.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial2.php";

		GridVideo.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "Revisione auto";
		GridVideo.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial3.php";

		GridVideo.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "Come sostituire una ruota";
		GridVideo.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial4.php";

		GridVideo.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().text = "Pneumatici invernali";
		GridVideo.transform.GetChild(5).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial5.php";

		GridVideo.transform.GetChild(6).GetChild(0).GetComponent<UILabel>().text = "Sospensioni";
		GridVideo.transform.GetChild(6).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial6.php";

		GridVideo.transform.GetChild(7).GetChild(0).GetComponent<UILabel>().text = "Modello CID";
		GridVideo.transform.GetChild(7).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial7.php";

		GridVideo.transform.GetChild(8).GetChild(0).GetComponent<UILabel>().text = "Rinnovo patente";
		GridVideo.transform.GetChild(8).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial8.php";

		GridVideo.transform.GetChild(9).GetChild(0).GetComponent<UILabel>().text = "Climatizzatore";
		GridVideo.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial9.php";

		GridVideo.transform.GetChild(10).GetChild(0).GetComponent<UILabel>().text = "Batteria scarica";
		GridVideo.transform.GetChild(10).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial10.php";

		GridVideo.transform.GetChild(11).GetChild(0).GetComponent<UILabel>().text = "Ammortizzatori";
		GridVideo.transform.GetChild(11).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial11.php";

		GridVideo.transform.GetChild(12).GetChild(0).GetComponent<UILabel>().text = "Corsia di emergenza";
		GridVideo.transform.GetChild(12).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial12.php";

		GridVideo.transform.GetChild(13).GetChild(0).GetComponent<UILabel>().text = "Acquaplaning";
		GridVideo.transform.GetChild(13).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial13.php";

		GridVideo.transform.GetChild(14).GetChild(0).GetComponent<UILabel>().text = "Numeri utili";
		GridVideo.transform.GetChild(14).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial14.php";

		GridVideo.transform.GetChild(15).GetChild(0).GetComponent<UILabel>().text = "Pneumatici sostituzione e manutenzione";
		GridVideo.transform.GetChild(15).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial15.php";

		GridVideo.transform.GetChild(16).GetChild(0).GetComponent<UILabel>().text = "Tergicristalli";
		GridVideo.transform.GetChild(16).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial16.php";

		GridVideo.transform.GetChild(17).GetChild(0).GetComponent<UILabel>().text = "Vetro scheggiato";
		GridVideo.transform.GetChild(17).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial17.php";

		GridVideo.transform.GetChild(18).GetChild(0).GetComponent<UILabel>().text = "Tagliando";
		GridVideo.transform.GetChild(18).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial18.php";

		GridVideo.transform.GetChild(19).GetChild(0).GetComponent<UILabel>().text = "Come consumare meno";
		GridVideo.transform.GetChild(19).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial19.php";

		GridVideo.transform.GetChild(20).GetChild(0).GetComponent<UILabel>().text = "Come frenare in discesa";
		GridVideo.transform.GetChild(20).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial20.php";

		// Only indices 6 to 20 are switched on here; the first six entries rely on being active
		// already.
		NGUITools.SetActive(GridVideo.transform.GetChild(6).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(7).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(8).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(9).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(10).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(11).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(12).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(13).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(14).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(15).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(16).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(17).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(18).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(19).gameObject, true);
		NGUITools.SetActive(GridVideo.transform.GetChild(20).gameObject, true);
		
		
		NGUITools.SetActive(MessageTrucchiVideo, true);
		
		//Porta la scroll in alto
		VerticalScrollTrucchiVid.GetComponent<UIScrollBar>().value = 0;
		
		// Hidden so it cannot be used while the panel is open; ChiudeMessageTrucchiVideo restores
		// it.
		NGUITools.SetActive(BottonePrimaWindow, false);
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);
	}
	
	IEnumerator ChiudeMessageTrucchiVideo() {
	 	// The half-second delay lets the Chiudi animation play before the panel is deactivated.
	 	yield return new WaitForSeconds (0.5f);
		NGUITools.SetActive(MessageTrucchiVideo, false);
		NGUITools.SetActive(BottonePrimaWindow, true);
	}
	
	public void TrucchiVideoEsci()
	{
		// Kept active so its animator can run the close trigger.
		NGUITools.SetActive(MessageTrucchiVideo, true);
		
		if (animatorTrucchi)
		{
			animatorTrucchi.SetTrigger(chiudiHash);
		}
		
		// Started by name, so the string must match the coroutine's method name.
		StartCoroutine("ChiudeMessageTrucchiVideo");
	}
	

	/// <summary>
	/// Opens the same page for every bundle identifier.
	/// </summary>
	public void BolloAuto()
	{
		Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/BolloAuto.php");
	}

	/// <summary>
	/// Each of these handlers opens a different destination for the Brimevia bundle, matching the
	/// labels Start puts on the grid entries.
	/// </summary>
	public void PassaggioProprieta()
	{
		// Cambio link se Driving
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			Application.OpenURL("https://www.ilportaledellautomobilista.it/web/portale-automobilista/patenti_neopatentati");
		}
		else
		{
			Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/PassaggioProprieta.php");
		}
	}

	
	public void Alcoltest()
	{
		// Cambio link se Driving
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			Application.OpenURL("https://www.ilportaledellautomobilista.it/web/portale-automobilista/saldo-punti-patente");
		}
		else
		{
			Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/AlcolTest.php");
		}
	}
	
	public void ListaAuto()
	{
		// Cambio link se Driving
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			Application.OpenURL("https://www.ilportaledellautomobilista.it/web/portale-automobilista/codice-della-strada");
		}
		else
		{
			Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/ListaAuto.php");
		}
	}
	
	public void PuntiPatente()
	{
		// Cambio link se Driving
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			Application.OpenURL("http://www.aci.it");
		}
		else
		{
			Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/PuntiPatente.php");
		}
	}
	
	public void PreventivoAssicurazioni()
	{
		// Cambio link se Driving
		if (Application.bundleIdentifier == "com.app.TuaAppScuolaGuidaBrimevia")
		{
			string email = "preventivi@broker-assicurazioni.example";
			string subject = "Richiesta Preventivo Assicurazione";
			string body = string.Empty;
			
			// Only the subject is escaped; for example, each space in it becomes %20. The body is
			// empty, so nothing follows body=.
			Application.OpenURL("mailto:" + email + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + body);
		}
		else
		{
			Application.OpenURL("http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/PreventivoAssicurazioni.php");
		}
	}
	
	IEnumerator ChiudeFinestraBrowser() {
	 	// Same half-second delay as the video panel, so the Chiudi animation can finish.
	 	yield return new WaitForSeconds (0.5f);
		NGUITools.SetActive(WindowBrowser, false);
	}

	public void BackBrowser()
	{
        if (animatorWindows)
        {
            animatorWindows.SetTrigger(chiudiHash);
        }
		
        // Started by name, together with the trigger above, so the window hides half a second
        // after the close animation begins.
        StartCoroutine("ChiudeFinestraBrowser");
	    MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);
    }


	// Controlla se c'è campo
	public static bool isInternetAvailable()
	{
	    string html = GetHtmlFromUri("http://google.com");
	    if (html == string.Empty)
	        return false;
	    if (!html.Contains("schema.org/WebPage"))
	        return false;
	    return true;
	}
	
	/// <summary>
	/// Returns an empty string on any exception or when the status falls outside 200 to 298 (for
	/// example, 204 passes and 299 does not). Otherwise it returns only the first read chunk of the
	/// body.
	/// </summary>
	public static string GetHtmlFromUri(string resource)
		{
		    string html = string.Empty;
		    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		    try
		    {
		        using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
		        {
		            bool isSuccess = (int)resp.StatusCode >= 200 && (int)resp.StatusCode < 299;
		            if (isSuccess)
		            {
		                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
		                {
		                    // A single read fills up to 80 characters; any slots it leaves
		                    // unfilled stay '\0' and are appended to the result too.
		                    char[] cs = new char[80];
		                    sr.Read(cs, 0, cs.Length);
		                    foreach (char ch in cs)
		                    {
		                        html += ch;
		                    }
		                }
		            }
		        }
		    }
		    catch
		    {
		        return string.Empty;
		    }
		    return html;
		}
		void Update ()
		{
			// On Android the hardware back key arrives as KeyCode.Escape and leaves the screen the
			// same way as the Back button.
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					Back();
				}
			}
		}

}
