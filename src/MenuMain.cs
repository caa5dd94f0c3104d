/*
 * Drives the main menu scene. Awake restores the sound and classroom-mode toggles from
 * PlayerPrefs, and Start restores the saved credentials, hides every dialog panel, fills the
 * contact labels from text resources and counts the unsent rows in the local database. Button
 * handlers open and close panels, load other scenes or open external URLs. Each close sets the
 * animator's "Chiudi" trigger and then deactivates the panel after 0.5 s. The shared string
 * tipoMsgBox records which prompt the message box is showing, so MessaggioOk can route the OK
 * press, and testConnessione posts the credentials, reads marker substrings from the reply and, on
 * success, saves credentials and flags. Update maps the Android back key onto the same close
 * handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Its public GameObject fields are wired in the scene, and most methods reach their widgets by
/// calling GetComponent on these objects each time they run.
/// </summary>
public class MenuMain : MonoBehaviour
{
	public GameObject Logo;
	public GameObject LoginCAS;
	public GameObject LoginEmail;
	public GameObject LoginPassword;
	
	public GameObject TestoChiSiamo;
	public GameObject TestoOrariServizi;
	public GameObject TestoTelefono;
	public GameObject TestoEmail;
	public GameObject TestoFacebook;
	public GameObject TestoWeb;
	public GameObject TestoIndirizzo;
	/// <summary>
	/// Holds the address text when the resource carries the "[MULTIPLI]" tag, with every occurrence
	/// of the tag removed. It stays null otherwise, which makes ApreIndirizzo do nothing.
	/// </summary>
	string TestoIndirizzoMultipli;
	
	public GameObject TitoloImm1;
	public GameObject TitoloImm2;
	public GameObject TitoloImm3;
	public GameObject ButtonOk;
	public GameObject ButtonAnnulla;
	
	public GameObject MessaggioNome;
	public GameObject MessaggioEmail;
	public GameObject MessaggioTel;
	public GameObject MessaggioMessaggio;
	public GameObject ChkPrivacy;
	
	public GameObject PanelloScorrevole;
	public GameObject MessageChiSiamo;
	public GameObject MessageContatti;
	public GameObject MessageMessaggio;
	public GameObject MessageSetup;
	public GameObject WindowBrowser;
	
	public GameObject OggettoBrowser;
	public GameObject OggettoMessaggio;
	public GameObject TitoloSetup;
	
	public GameObject MessageBox;
	public GameObject MessageBoxText;
	
	public GameObject Clessidra;
	public GameObject OggettoSuonoOn;
	public GameObject OggettoVerAula;
	public GameObject SchedeDaInviare;
	public GameObject NumeroSchedeDaInviare;
	public GameObject DescrizioneTestConnessione;
	public GameObject DescrizioneUserName;
	public GameObject PusanteSalva;
	public GameObject PannelButtonPrimaConn;
	
	public GameObject ButtonSetup;
	public GameObject LabelButtonMessaggio;
	
	public GameObject ScriptPrincipali;
	
	/// <summary>
	/// Names the prompt the message box is showing: "primaConn", "schede" or empty. MessaggioOk
	/// branches on it, and testConnessione reads it to choose its wording for empty fields.
	/// </summary>
	private string tipoMsgBox = string.Empty;
	/// <summary>
	/// Targets taken from the first field of each "target;label" resource in Start. A field stays
	/// null when its resource does not split into exactly two fields.
	/// </summary>
	private string ConTelefono;
	private string ConEmail;
	private string ConFacebook;
	private string ConWeb;

	private Animator animatorWindowsChiSiamo;
	private Animator animatorWindowsContatti;
	private Animator animatorWindowsSetup;
	private Animator animatorMessaggio;
	private Animator animatorWindowsMsgBox;
	private Animator animatorWindowsBrowser;
	/// <summary>
	/// Hash of the "Chiudi" trigger, computed once and shared by every panel animator's close call.
	/// </summary>
	private int chiudiHash = Animator.StringToHash("Chiudi");
	/// <summary>
	/// Update clears this when the back key closed a dialog, so the same press also slides the
	/// panel up. It is reset to true at the end of every press.
	/// </summary>
	private bool flagBackButton = true;
	/// <summary>
	/// Set true when ScorreInBasso finishes and false when ScorreInAlto finishes. It lets the back
	/// key slide the panel up even when no dialog was open.
	/// </summary>
	private bool flagPannelloGiu;
	
	/// <summary>
	/// Runs before Start, so VersioneAula is already loaded when Start decides whether to hide the
	/// login fields. Missing keys default to 0, which means sound off and classroom mode off.
	/// </summary>
	void Awake()
	{
		GlobalGen.instance.SuonoON = PlayerPrefs.GetInt("SuonoON", 0)==1 ? true : false;
		OggettoSuonoOn.GetComponent<UIToggle>().value = GlobalGen.instance.SuonoON;
		
		GlobalGen.instance.VersioneAula = PlayerPrefs.GetInt("AUL",0)==1 ? true : false;
		OggettoVerAula.GetComponent<UIToggle>().value = GlobalGen.instance.VersioneAula;
	}
	
	/// <summary>
	/// Copies the toggle into the shared flag and stores it as 1 or 0 under the same key that Awake
	/// reads.
	/// </summary>
	public void SalvaImpostazioneAudio()
	{
		GlobalGen.instance.SuonoON = OggettoSuonoOn.GetComponent<UIToggle>().value;
		PlayerPrefs.SetInt("SuonoON",GlobalGen.instance.SuonoON?1:0);
	}
	
	/// <summary>
	/// Only relabels the setup form and shows or hides the unsent-records label. The classroom flag
	/// itself is saved only after a successful connection test in testConnessione.
	/// </summary>
	public void CambiaImpostazioneAula()
	{
		NGUITools.SetActive(SchedeDaInviare, !OggettoVerAula.GetComponent<UIToggle>().value);
		if(OggettoVerAula.GetComponent<UIToggle>().value)
		{
			DescrizioneTestConnessione.GetComponent<UILabel>().text = "Attiva Postazione Aula (Tablet o IPad)";
			DescrizioneUserName.GetComponent<UILabel>().text = "Username Autoscuola";
			NGUITools.SetActive(TitoloSetup, false);
		}
		else
		{
			DescrizioneTestConnessione.GetComponent<UILabel>().text = "Test Dati Connessione\ned invio schede";
			DescrizioneUserName.GetComponent<UILabel>().text = "Email o codice Utente:";
			NGUITools.SetActive(TitoloSetup, true);
		}
	}
	
	void Start()
	{
		// The activation flag decides which is visible: the first-connection panel or the setup
		// button. Exactly one of the two is shown.
		GlobalGen.instance.AppAttivata = PlayerPrefs.GetInt("AAA",0)==1 ? true : false;
		NGUITools.SetActive(PannelButtonPrimaConn,!GlobalGen.instance.AppAttivata);
		NGUITools.SetActive(ButtonSetup,GlobalGen.instance.AppAttivata);
		
		// PlayerPrefs returns an empty string for a missing key, so on the first run all three
		// inputs start blank.
		GlobalGen.instance.CodiceAutoscula = PlayerPrefs.GetString("LoginCAS");
		GlobalGen.instance.LoginRemota = PlayerPrefs.GetString("LoginEmail");
		GlobalGen.instance.PasswordRemota = PlayerPrefs.GetString("LoginPassword");
		
		LoginCAS.GetComponent<UIInput>().value = GlobalGen.instance.CodiceAutoscula;
		LoginEmail.GetComponent<UIInput>().value = GlobalGen.instance.LoginRemota;
		LoginPassword.GetComponent<UIInput>().value = GlobalGen.instance.PasswordRemota;
		
		// In classroom mode the sound toggle moves to the CAS field's position, and the credential
		// fields, save button, record counter and setup title are hidden. The classroom toggle
		// component is disabled, so the mode cannot be switched off from this screen.
		if(GlobalGen.instance.VersioneAula)
		{
			OggettoSuonoOn.transform.position = LoginCAS.transform.position;
			NGUITools.SetActive(LoginCAS,false);
			NGUITools.SetActive(LoginEmail,false);
			NGUITools.SetActive(LoginPassword,false);
			NGUITools.SetActive(SchedeDaInviare.transform.parent.gameObject,false);
			NGUITools.SetActive(PusanteSalva,false);
			NGUITools.SetActive(TitoloSetup,false);
			OggettoVerAula.GetComponent<UIToggle>().enabled = false;
		}
		
		// Each dialog is hidden and its Animator is cached. The null checks let a scene leave out
		// any of these panels, and the close handlers then skip the trigger.
		PanelloScorrevole.transform.position = new Vector3(0, 0, 0);
		if(WindowBrowser)
		{
			WindowBrowser.transform.position = new Vector3(0, 0, 0);
			NGUITools.SetActive(WindowBrowser,false);
			animatorWindowsBrowser = WindowBrowser.GetComponent<Animator>();
		}
		if(MessageMessaggio)
		{
			NGUITools.SetActive(MessageMessaggio,false);  // nascondo
			animatorMessaggio = MessageMessaggio.GetComponent<Animator>();
		}
		if(MessageChiSiamo)
		{
			NGUITools.SetActive(MessageChiSiamo,false);  // nascondo
			animatorWindowsChiSiamo = MessageChiSiamo.GetComponent<Animator>();
		}
		if(MessageContatti)
		{
			NGUITools.SetActive(MessageContatti,false);  // nascondo
			animatorWindowsContatti = MessageContatti.GetComponent<Animator>();
		}
		if(MessageSetup)
		{
			NGUITools.SetActive(MessageSetup,false);  // nascondo
			animatorWindowsSetup = MessageSetup.GetComponent<Animator>();
		}
		if(MessageBox)
		{
			NGUITools.SetActive(MessageBox,false);  // nascondo
			animatorWindowsMsgBox = MessageBox.GetComponent<Animator>();
		}
		if(Clessidra)
		{
			// The hourglass sits over the setup button and is shown later, just before a scene
			// load.
			Clessidra.transform.position = ButtonSetup.transform.position;
			NGUITools.SetActive(Clessidra,false);
		}
		
		// Contact resources have the form "target;label". For example, "0123;Chiama" sets the
		// label to "Chiama" and ConTelefono to "0123". Any other field count, including a missing
		// resource, leaves both the label and the target unchanged.
		string txt = LeggiString("Personalizzazione/Telefono");
		char delimiter= ';'; 
		string[] words = txt.Split(delimiter); 
		if(words.Length==2)
		{
			TestoTelefono.GetComponent<UILabel>().text = words[1];
			ConTelefono = words[0];
		}
		txt = LeggiString("Personalizzazione/Email");
		words = txt.Split(delimiter);
		if(words.Length==2)
		{
			TestoEmail.GetComponent<UILabel>().text = words[1];
			ConEmail = words[0];
		}
		txt = LeggiString("Personalizzazione/Facebook");
		words = txt.Split(delimiter);
		if(words.Length==2)
		{
			TestoFacebook.GetComponent<UILabel>().text = words[1];
			ConFacebook = words[0];
		}
		txt = LeggiString("Personalizzazione/Web");
		words = txt.Split(delimiter);
		if(words.Length==2)
		{
			TestoWeb.GetComponent<UILabel>().text = words[1];
			ConWeb = words[0];
		}
		
		// Up to three image titles are separated by semicolons, and extra fields are ignored. An
		// empty or missing resource still splits into one empty field, so the first title is set
		// to an empty string.
		txt = LeggiString("Personalizzazione/TitoliImmagini");
		words = txt.Split(delimiter);
		if(words.Length>0)
		{
			TitoloImm1.GetComponent<UILabel>().text = words[0];
		}
		if(words.Length>1)
		{
			TitoloImm2.GetComponent<UILabel>().text = words[1];
		}
		if(words.Length>2)
		{
			TitoloImm3.GetComponent<UILabel>().text = words[2];
		}
		// When the address starts with "[MULTIPLI]", the label shows a click prompt instead. The
		// full text is kept for the message box that ApreIndirizzo opens.
		TestoIndirizzo.GetComponent<UILabel>().text = LeggiString("Personalizzazione/Indirizzo");
		if(TestoIndirizzo.GetComponent<UILabel>().text.StartsWith("[MULTIPLI]"))
		{
			TestoIndirizzoMultipli = TestoIndirizzo.GetComponent<UILabel>().text.Replace("[MULTIPLI]", string.Empty);
			TestoIndirizzo.GetComponent<UILabel>().text = "Cliccare per indirizzi e Numeri Tel.";
		}
		// The logo texture comes from Resources, and the widget width is fixed at 258.
		Texture2D tx = (Texture2D)Resources.Load("Personalizzazione/Logo", typeof(Texture2D));
		Logo.GetComponent<UITexture>().mainTexture = tx;
		Logo.GetComponent<UITexture>().width = 258;
		
		// Counts the local STATISTICHE rows whose INVIATO is 0. A count above zero shows the badge
		// and a singular or plural label: 1 gives "1 Scheda da Inviare" and 3 gives "3 Schede da
		// Inviare".
		Basedati bd = new Basedati("basedati.db");
		int count = bd.con.Query<STATISTICHE>("SELECT INVIATO FROM STATISTICHE WHERE INVIATO =?", 0).Count;
		if(count>0)
		{
			NGUITools.SetActive(SchedeDaInviare,true);
			NGUITools.SetActive(NumeroSchedeDaInviare.transform.parent.gameObject,true);
			NumeroSchedeDaInviare.GetComponent<UILabel>().text = count.ToString();
			if(count>1)
			{
				SchedeDaInviare.GetComponent<UILabel>().text = count.ToString() + " Schede da Inviare";
			}
			else
			{
				SchedeDaInviare.GetComponent<UILabel>().text = "1 Scheda da Inviare";
			}
		}
		else
		{
			NGUITools.SetActive(SchedeDaInviare,false);
			NGUITools.SetActive(NumeroSchedeDaInviare.transform.parent.gameObject,false);
		}
		// When ConManuale is false, the manual button is relabelled, and Manuale then opens the
		// message panel instead of loading the guide scene.
		if(!GlobalGen.instance.ConManuale)
		{
			LabelButtonMessaggio.GetComponent<UILabel>().text = "Contatto Email";
		}
	}
	
    /// <summary>
    /// Slides the panel down in steps of 15, each step scaled by 0.002777778. y takes the values 0,
    /// 15, …, 330, which is 23 steps, and the last one places the panel at about -0.9167. The final
    /// assignment snaps it to -0.95833343, the value for y = 345. Each tiny wait resumes on a later
    /// frame, so the slide advances about one step per frame.
    /// </summary>
    IEnumerator ScorreInBasso() {
        int y =0;
        while(y<345)
        {
            yield return new WaitForSeconds (0.000001f);
            PanelloScorrevole.transform.position = new Vector3(0, -y*0.002777778f, 0);
            y+=15;
        }
		PanelloScorrevole.transform.position = new Vector3(0, -0.95833343f, 0);
		flagPannelloGiu = true;
	}
	
	/// <summary>
	/// Does nothing unless the panel is below y = 0, and then flagPannelloGiu keeps its value.
	/// Otherwise y runs 345, 330, …, 15, and the panel is then set to exactly 0.
	/// </summary>
	IEnumerator ScorreInAlto() {
        if(PanelloScorrevole.transform.position.y<0)
        {
            int y =345;
            while(y>0)
            {
                yield return new WaitForSeconds (0.000001f);
                PanelloScorrevole.transform.position = new Vector3(0, -y*0.002777778f, 0);
                y-=15;
            }
            PanelloScorrevole.transform.position = new Vector3(0, 0, 0);
		    flagPannelloGiu = false;
        }
	}
    
    /// <summary>
    /// Opens the message box as a yes/no prompt with both buttons enabled. It sets tipoMsgBox to
    /// "schede", so OK starts the connection test, which also uploads the pending records.
    /// </summary>
    public void MSGAggiornaDatabaseRemoto()
    {
		MessageBoxText.GetComponent<UILabel>().text = "Ci sono nuove Schede effettuate. Inviarle adesso?";
		NGUITools.SetActive(MessageBox,true);  // visualizzo
		ButtonOk.GetComponent<UIButton>().isEnabled = true;
		ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
		tipoMsgBox = "schede";
	}
	
	/// <summary>
	/// Plays the OK sound only when the passed toggle is checked. The GameObject must carry a
	/// UIToggle.
	/// </summary>
	public void EffettiSonori(GameObject g)
	{
		if(g.GetComponent<UIToggle>().value)
		{
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoOK);
		}
	}
	
	/// <summary>
	/// Shows the hourglass and then loads MenuQuiz. Utility and the guide branch of Manuale follow
	/// the same pattern.
	/// </summary>
	public void Quiz()
	{
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
		NGUITools.SetActive(Clessidra,true);  // visualizzo
		Application.LoadLevel("MenuQuiz");
    }
	
	/// <summary>
	/// Without ConManuale this button opens the message panel as a contact form instead of loading
	/// a scene.
	/// </summary>
	public void Manuale()
	{
		if(!GlobalGen.instance.ConManuale)
		{
			NGUITools.SetActive(MessageMessaggio,true);  // visualizzo
			suonoApriFinestra();
		}
		else
		{
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
			NGUITools.SetActive(Clessidra,true);  // visualizzo
			Application.LoadLevel("MenuGuida");
        }
	}
	
	public void Utility()
	{
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
		NGUITools.SetActive(Clessidra,true);  // visualizzo
		Application.LoadLevel("MenuUtility");
    }
	
	/// <summary>
	/// Starts the slide-down coroutine and its sound. ScuolaGuidaEsci reverses the slide.
	/// </summary>
	public void ScuolaGuida()
	{
		StartCoroutine(ScorreInBasso());
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoScorreGiu);
	}
	
	public void ScuolaGuidaEsci()
	{
		StartCoroutine(ScorreInAlto());
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoScorreSu);
	}
	
	/// <summary>
	/// ChiSiamo, Orario and Servizi share one panel and one label. They differ only in the text
	/// resource and the alignment.
	/// </summary>
	public void ChiSiamo()
	{
		TestoChiSiamo.GetComponent<UILabel>().text = LeggiString("Personalizzazione/ChiSiamo");
		TestoChiSiamo.GetComponent<UILabel>().alignment = NGUIText.Alignment.Justified;
		NGUITools.SetActive(MessageChiSiamo,true);  
		suonoApriFinestra();
	}
	
	/// <summary>
	/// The 0.5 s wait gives the close animation time to play before the panel is deactivated. Each
	/// Esci handler pairs a trigger with one of these coroutines.
	/// </summary>
	private IEnumerator ChiudeFinestraChiSiamo()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageChiSiamo,false);
    }
	
	/// <summary>
	/// Activates the panel first so the close animation plays on a visible panel. The coroutine
	/// then deactivates it.
	/// </summary>
	public void ChiSiamoEsci()
	{
		NGUITools.SetActive(MessageChiSiamo,true);
		if (animatorWindowsChiSiamo)
		{
			animatorWindowsChiSiamo.SetTrigger(chiudiHash);
		}
		StartCoroutine("ChiudeFinestraChiSiamo");
		suonoChiudiFinestra();
	}
	
	public void Contatti()
	{
		NGUITools.SetActive(MessageContatti,true);  // visualizzo
		suonoApriFinestra();
	}
	
	private IEnumerator ChiudeFinestraContatti()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageContatti,false);
    }
	
	public void ContattiEsci()
	{
		NGUITools.SetActive(MessageContatti,true);
        if (animatorWindowsContatti)
		{
			animatorWindowsContatti.SetTrigger(chiudiHash);
		}
		StartCoroutine("ChiudeFinestraContatti");
		suonoChiudiFinestra();
	}
	
	/// <summary>
	/// Opens the message panel and closes the contacts panel in the same call, so both the close
	/// sound and the open sound play.
	/// </summary>
	public void Messaggio()
	{
		NGUITools.SetActive(MessageMessaggio,true);  // visualizzo
		ContattiEsci();
		suonoApriFinestra();
	}
	
	private IEnumerator ChiudeFinestraMessaggio()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageMessaggio,false);
    }
	
	public void MessaggioEsci()
	{
		NGUITools.SetActive(MessageMessaggio,true);
        if (animatorMessaggio)
		{
			animatorMessaggio.SetTrigger(chiudiHash);
		}
		StartCoroutine("ChiudeFinestraMessaggio");
		suonoChiudiFinestra();
	}
	
	public void Orario()
	{
		TestoChiSiamo.GetComponent<UILabel>().text = LeggiString("Personalizzazione/Orari");
		TestoChiSiamo.GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;
		NGUITools.SetActive(MessageChiSiamo,true);  // visualizzo
		suonoApriFinestra();
	}
	
	public void Servizi()
	{
		TestoChiSiamo.GetComponent<UILabel>().text = LeggiString("Personalizzazione/Servizi");
		NGUITools.SetActive(MessageChiSiamo,true);
		TestoChiSiamo.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
        suonoApriFinestra();
	}
	
	/// <summary>
	/// Shows the setup panel. MessaggioOk calls it after the first-connection prompt.
	/// </summary>
	public void Setup(bool SoloConnessione)
	{
		NGUITools.SetActive(MessageSetup,true);  // visualizzo
        suonoApriFinestra();
	}
	
	private IEnumerator ChiudeFinestraSetup()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageSetup,false);
    }
	
	/// <summary>
	/// Resets the classroom toggle to the saved flag, so a change made in the panel but not
	/// confirmed by a successful test does not survive the close.
	/// </summary>
	public void SetupEsci()
	{
		NGUITools.SetActive(MessageSetup,true);
        if (animatorWindowsSetup)
		{
			animatorWindowsSetup.SetTrigger(chiudiHash);
		}
		StartCoroutine("ChiudeFinestraSetup");
		suonoChiudiFinestra();
		OggettoVerAula.GetComponent<UIToggle>().value = GlobalGen.instance.VersioneAula;
	}
	
	private IEnumerator ChiudeFinestraMsgBox()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageBox,false);
    }
	
	/// <summary>
	/// For "primaConn" it opens setup and closes the box. For "schede" it starts the test and
	/// leaves the box open, because testConnessione writes its result into the same box. Any other
	/// value just closes the box. StartCoroutine runs testConnessione up to its first yield before
	/// tipoMsgBox is cleared, so the empty-field check still sees "schede".
	/// </summary>
	public void MessaggioOk()
	{
		if(tipoMsgBox=="primaConn")
		{
			Setup(true);
			tipoMsgBox = string.Empty;
			if (animatorWindowsMsgBox)
			{
				animatorWindowsMsgBox.SetTrigger(chiudiHash);
			}
			StartCoroutine("ChiudeFinestraMsgBox");
		}
		else if(tipoMsgBox=="schede")
		{
			TestConnessione();		
			tipoMsgBox = string.Empty;
		}
		else
		{
			if (animatorWindowsMsgBox)
			{
				animatorWindowsMsgBox.SetTrigger(chiudiHash);
			}
			StartCoroutine("ChiudeFinestraMsgBox");
		}
	}
	
	/// <summary>
	/// Closes the box without clearing tipoMsgBox. The value stays until the next prompt overwrites
	/// it.
	/// </summary>
	public void MessaggioAnnulla()
	{
		if (animatorWindowsMsgBox)
		{
			animatorWindowsMsgBox.SetTrigger(chiudiHash);
		}
		StartCoroutine("ChiudeFinestraMsgBox");
		
	}
	
    /// <summary>
    /// Opens a fixed external web page in the system browser.
    /// </summary>
    public void Apre9app()
	{
        Application.OpenURL("http://www.garberex.it");
    }
    
    /// <summary>
    /// Acts only when Start found the "[MULTIPLI]" tag. It shows the stored addresses with only the
    /// cancel button enabled.
    /// </summary>
    public void ApreIndirizzo()
	{
		
		if(!string.IsNullOrEmpty(TestoIndirizzoMultipli))
		{
			MessageBoxText.GetComponent<UILabel>().text = TestoIndirizzoMultipli;
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = false;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	/// <summary>
	/// Opens the Facebook target parsed in Start; ApreWeb does the same with the web target.
	/// </summary>
	public void ApreFacebook()
	{
        Application.OpenURL(ConFacebook);
    }
    
    public void ApreWeb()
	{
        Application.OpenURL(ConWeb);
    }
    
    /// <summary>
    /// Builds a tel: URL around the number parsed from the Telefono resource.
    /// </summary>
    public void ChiamaTel()
	{
		Application.OpenURL("tel: "+ ConTelefono + " //");
    }
    
    /// <summary>
    /// Checks name, email and message in that order and reports only the first empty one. Phone is
    /// optional. A mailto: link opens only when all three are filled and the privacy box is
    /// checked; otherwise an error box appears with only cancel enabled.
    /// </summary>
    public void InviaMessaggioEmail()
	{
		if(MessaggioNome.GetComponent<UILabel>().text == string.Empty)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire Il nome";
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = false;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
            MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else if(MessaggioEmail.GetComponent<UILabel>().text == string.Empty)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire I'email";
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = false;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else if(MessaggioMessaggio.GetComponent<UILabel>().text == string.Empty)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire Il messaggio";
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = false;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else
		{
	        // The fields are joined with CRLF and escaped by MyEscapeURL, so spaces arrive as %20
	        // inside the mailto: query.
	        string recipient = ConEmail;
	        string subject = MyEscapeURL("da Mia App Scuola Guida");
	        string body = MyEscapeURL("Nome Cognome: " + MessaggioNome.GetComponent<UILabel>().text 
	                            + "\r\nEmail: " + MessaggioEmail.GetComponent<UILabel>().text
	                            + "\r\nTelefono: " + MessaggioTel.GetComponent<UILabel>().text
								+ "\r\nMessaggio: " + MessaggioMessaggio.GetComponent<UILabel>().text +"\r\n"
	                          );
			if(ChkPrivacy.GetComponent<UIToggle>().value)
			{
				Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
			}
			else
			{
				MessageBoxText.GetComponent<UILabel>().text = "Bisogna spuntare la voce: Acconsento all'utilizzo dei miei dati personali come indicato dall'informativa sulla privacy (D.Lgs 169/2003)";
				NGUITools.SetActive(MessageBox,true);  // visualizzo
				ButtonOk.GetComponent<UIButton>().isEnabled = false;
				ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
			}
		}
    }
    
    /// <summary>
    /// Same mailto: construction as the form, but with a fixed body and no validation.
    /// </summary>
    public void InviaEmail()
	{
        string recipient = ConEmail;
        string subject = MyEscapeURL("da Mia App Scuola Guida");
        string body = MyEscapeURL("Messaggio\r\n");
		Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
    }
    
    string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
    }
	
    /// <summary>
    /// Returns the text of the Resources TextAsset at the path, or an empty string when none
    /// exists. Callers therefore can split or compare the result without a null check.
    /// </summary>
    private static string LeggiString(string filename)
    {
        TextAsset res = Resources.Load<TextAsset>(filename);
        if (res != null)
        {
            return res.text;
        }
        return string.Empty;
    }
	
    private IEnumerator ChiudeFinestraBrowser()
    {
        yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(WindowBrowser,false);
    }
    
    /// <summary>
    /// Same close pattern as the other panels, but it does not reactivate the window first.
    /// </summary>
    public void BackBrowser()
    {
        if (animatorWindowsBrowser)
        {
            animatorWindowsBrowser.SetTrigger(chiudiHash);
        }
        StartCoroutine("ChiudeFinestraBrowser");
    }

    /// <summary>
    /// Opens the booking page with the saved school code, login and password, each escaped as a
    /// query value by Uri.EscapeDataString.
    /// </summary>
    public void PrenotazioneGuide()
    {
		Application.OpenURL("http://www.garberex.it/TuaAppScuolaGuida/LinkUtility/AppuntamentiDaApp.php?LoginCAS="+Uri.EscapeDataString(GlobalGen.instance.CodiceAutoscula)+"&LoginEmail="+Uri.EscapeDataString(GlobalGen.instance.LoginRemota)+"&LoginPassword="+Uri.EscapeDataString(GlobalGen.instance.PasswordRemota));
	}
	
	/// <summary>
	/// Returns true only when the first characters fetched from the page contain the marker text.
	/// An empty result, from a failure or a non-success status, gives false.
	/// </summary>
	public static bool isInternetAvailable ()
	{
		string hh = GetHtmlFromUri("http://google.com");
		if(hh == string.Empty)
		{
			return false;
		}
		else
		{
			if(hh.Contains("schema.org/WebPage"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	
	/// <summary>
	/// A status from 200 to 298 counts as success, and any other status leaves html empty. Any
	/// exception from creating the response or reading it returns an empty string.
	/// </summary>
	public static string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
		using(HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
		{
			bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
			if (isSuccess)
			{
				using(var reader = new StreamReader(resp.GetResponseStream()))
				{
					//We are limiting the array to 80 so we don't have
					//to parse the entire html document
					char[] cs = new char[80];
					// Read may fill fewer than 80 slots. The loop still appends all 80, so a short
					// body is followed by '\0' characters.
					reader.Read(cs, 0, cs.Length);
					foreach(char ch in cs)
					{
						html +=ch;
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
	
	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each byte as two lowercase hex digits, so byte 10
	/// becomes "0a". The 16 bytes give 32 characters, so the final PadLeft adds nothing.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
	    System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
	    byte[] bytes = ue.GetBytes(strToEncrypt);
	 
	    // hash bytes
	    System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
	    byte[] hashBytes = md5.ComputeHash(bytes);
	 
	    // Convert the hash bytes to a string (base 16)
	    string hashString = "";
	 
	    for (int i = 0; i < hashBytes.Length; i++)
	    {
	        hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
	    }
	    return hashString.PadLeft(32, '0');
	}
	
	/// <summary>
	/// Same hex rendering over the 64-byte SHA-512 digest, giving 128 characters. The PadLeft to 32
	/// cannot change that length. testConnessione uses this for the classroom password.
	/// </summary>
	public string SHA512(string strToEncrypt)
	{
	    System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
	    byte[] bytes = ue.GetBytes(strToEncrypt);
	 
        SHA512Managed shaM = new SHA512Managed (); 
        byte[] hashBytes = shaM.ComputeHash(bytes); 
	    // Convert the hash bytes to a string (base 16)
	    string hashString = "";
	 
	    for (int i = 0; i < hashBytes.Length; i++)
	    {
	        hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
	    }
	    return hashString.PadLeft(32, '0');
	}
    
    /// <summary>
    /// Stops with a message if any of the three fields is empty. The wording differs when the test
    /// was started from the "schede" prompt, and only OK is enabled.
    /// </summary>
    IEnumerator testConnessione() {
		if(LoginCAS.GetComponent<UIInput>().value==string.Empty || LoginEmail.GetComponent<UIInput>().value==string.Empty || LoginPassword.GetComponent<UIInput>().value==string.Empty) {
			if(tipoMsgBox=="schede")
			{
				MessageBoxText.GetComponent<UILabel>().text = "Inserire i dati di Connessione nelle Impostazioni";
			}
			else
			{
				MessageBoxText.GetComponent<UILabel>().text = "Inserire i dati nelle caselle";
			}
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else
		{
			var form = new WWWForm();
			// Trims the email field in place before it is read, so the posted value and the saved
			// value match.
			LoginEmail.GetComponent<UIInput>().value = LoginEmail.GetComponent<UIInput>().value.Trim();
			// Only the CAS code after its first three characters is posted.
			form.AddField("cas_da_passare", LoginCAS.GetComponent<UIInput>().value.Remove(0,3));
			form.AddField("login_da_passare", LoginEmail.GetComponent<UIInput>().value);
            // Classroom mode posts the SHA-512 hex of the password and uses the classroom
            // endpoint. Otherwise the password is posted as typed.
            if(OggettoVerAula.GetComponent<UIToggle>().value)
			{
				form.AddField("pwd_da_passare", SHA512(LoginPassword.GetComponent<UIInput>().value));
			}
			else
			{
				form.AddField("pwd_da_passare", LoginPassword.GetComponent<UIInput>().value);
            }
            
			WWW download;
			if(OggettoVerAula.GetComponent<UIToggle>().value)
			{
				download = new WWW("http://www.garberex.it/TuaAppScuolaGuida/AreaRiservata/test-dati-tua-app-scuola-guida-attiv-aula-741.php",form);
			}
			else
			{
				download = new WWW("http://www.garberex.it/TuaAppScuolaGuida/AreaRiservata/test-dati-tua-app-scuola-guida741.php",form);
            }
			// Suspends until the POST completes, after which the reply body is searched for marker
			// substrings.
			yield return download;
			int found = 0;
			// A marker counts only when IndexOf returns a position above 0. The checks run in
			// order: "OK", then "myE4", then "myE1", then "myE5", and the last one only in
			// classroom mode.
			found = download.text.IndexOf("OK", 0);
			if(found>0)
			{
				// Activation is saved here, and in classroom mode the classroom flag is also saved
				// only on this path.
				GlobalGen.instance.AppAttivata = true;
				PlayerPrefs.SetInt("AAA",GlobalGen.instance.AppAttivata?1:0);
				if(OggettoVerAula.GetComponent<UIToggle>().value)
				{
					GlobalGen.instance.VersioneAula = true;
					PlayerPrefs.SetInt("AUL",GlobalGen.instance.VersioneAula?1:0);
					MessageBoxText.GetComponent<UILabel>().text = "Postazione Aula Attivata con successo! Dati Salvati";
				}
				else
				{
					MessageBoxText.GetComponent<UILabel>().text = "Connessione Effettuata con successo! Dati Salvati";
					// In user mode, if either pending-record indicator is visible, it calls
					// AggiornaDatabaseRemoto on the Global component of ScriptPrincipali and
					// replaces the success text.
					if(NGUITools.GetActive(SchedeDaInviare) || NGUITools.GetActive(NumeroSchedeDaInviare.transform.parent.gameObject))
					{
						ScriptPrincipali.GetComponent<Global>().AggiornaDatabaseRemoto();
						MessageBoxText.GetComponent<UILabel>().text = "Invio Schede Effettuato con successo!";
					}
				}
				// Switches to the activated layout, then stores the fields in the globals and
				// PlayerPrefs the same way SalvaDatiConnessione does.
				NGUITools.SetActive(SchedeDaInviare,false);  // nascondo
				NGUITools.SetActive(NumeroSchedeDaInviare.transform.parent.gameObject,false);  // nascondo
				NGUITools.SetActive(PannelButtonPrimaConn,false);  // nascondo
				NGUITools.SetActive(ButtonSetup,true);  // visualizzo
                GlobalGen.instance.CodiceAutoscula = LoginCAS.GetComponent<UIInput>().value;
				GlobalGen.instance.LoginRemota = LoginEmail.GetComponent<UIInput>().value;
				GlobalGen.instance.PasswordRemota = LoginPassword.GetComponent<UIInput>().value;
				PlayerPrefs.SetString("LoginCAS", GlobalGen.instance.CodiceAutoscula);
				PlayerPrefs.SetString("LoginEmail", GlobalGen.instance.LoginRemota);
				PlayerPrefs.SetString("LoginPassword", GlobalGen.instance.PasswordRemota);
				NGUITools.SetActive(MessageBox,true);  // visualizzo
				ButtonOk.GetComponent<UIButton>().isEnabled = true;
				ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoOK);
			}
			else
			{
				found = download.text.IndexOf("myE4", 0);
				if(found>0)
				{
					MessageBoxText.GetComponent<UILabel>().text = "Password Errata";
					NGUITools.SetActive(MessageBox,true);  // visualizzo
					ButtonOk.GetComponent<UIButton>().isEnabled = false;
					ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
				}
				else
				{
					found = download.text.IndexOf("myE1", 0);
					if(found>0)
					{
						if(OggettoVerAula.GetComponent<UIToggle>().value)
						{
							MessageBoxText.GetComponent<UILabel>().text = "Username dell'Autoscuola o Codice Autoscuola Errata";
						}
						else
						{
							MessageBoxText.GetComponent<UILabel>().text = "Codice Utente Allievo o Codice Autoscuola Errata";
						}
						NGUITools.SetActive(MessageBox,true);  // visualizzo
						ButtonOk.GetComponent<UIButton>().isEnabled = false;
						ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
					}
					else if(OggettoVerAula.GetComponent<UIToggle>().value)
					{
						found = download.text.IndexOf("myE5", 0);
						if(found>0)
						{
							MessageBoxText.GetComponent<UILabel>().text = "Questa Autoscuola non ha la Funziona Aula Attiva. Per richiedere informazione scrivere a info@garberex.it";
							NGUITools.SetActive(MessageBox,true);  // visualizzo
							ButtonOk.GetComponent<UIButton>().isEnabled = false;
							ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
						}
					}
				}
				// The error sound plays for every reply without "OK", even when no marker matched
				// and no message box was shown.
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
			}
		}
	}
	
	/// <summary>
	/// Public entry point for UI buttons and for MessaggioOk, since a coroutine must be started
	/// through StartCoroutine.
	/// </summary>
	public void TestConnessione()
	{
		StartCoroutine(testConnessione());
	}
	
	/// <summary>
	/// Saves the fields without contacting the server, so it does not change the activation or
	/// classroom flags.
	/// </summary>
	public void SalvaDatiConnessione()
	{
		LoginEmail.GetComponent<UIInput>().value = LoginEmail.GetComponent<UIInput>().value.Trim();
		GlobalGen.instance.CodiceAutoscula = LoginCAS.GetComponent<UIInput>().value;
		GlobalGen.instance.LoginRemota = LoginEmail.GetComponent<UIInput>().value;
		GlobalGen.instance.PasswordRemota = LoginPassword.GetComponent<UIInput>().value;
		PlayerPrefs.SetString("LoginCAS", GlobalGen.instance.CodiceAutoscula);
		PlayerPrefs.SetString("LoginEmail", GlobalGen.instance.LoginRemota);
		PlayerPrefs.SetString("LoginPassword", GlobalGen.instance.PasswordRemota);
		MessageBoxText.GetComponent<UILabel>().text = "Dati Salvati";
		NGUITools.SetActive(MessageBox,true);  // visualizzo
		ButtonOk.GetComponent<UIButton>().isEnabled = true;
		ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
	}
	
	/// <summary>
	/// Both branches set tipoMsgBox to "primaConn", so OK opens the setup panel. Only the text
	/// differs by app version.
	/// </summary>
	public void PrimaConnessione()
	{
		if(GlobalGen.instance.VersioneApp == VerApp.FreeScuolaGuida)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire i dati ricevuti dall'Autoscuola e premere su 'TEST DATI CONNESSIONE', in questo modo L'istruttore potra' controllare i tuoi Test effettuati.";
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreQuiz);
			tipoMsgBox = "primaConn";
		}
		else
		{
			MessageBoxText.GetComponent<UILabel>().text = "Per Attivare La Gestione Quiz ed il Manuale è necessario Connettersi almeno una Volta, inserire i dati ricevuti dall'Autoscuola e premere su 'TEST DATI CONNESSIONE'";
			NGUITools.SetActive(MessageBox,true);  // visualizzo
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreQuiz);
			tipoMsgBox = "primaConn";
		}
	}
	
    /// <summary>
    /// On Android the back key closes the first open dialog in this order: ChiSiamo, Contatti,
    /// Setup, browser, Messaggio. Only one dialog closes per press.
    /// </summary>
    void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if(NGUITools.GetActive(MessageChiSiamo))
				{
					ChiSiamoEsci();
					flagBackButton = false;
				}
				else if(NGUITools.GetActive(MessageContatti))
				{
					ContattiEsci();
					flagBackButton = false;
				}
				else if(NGUITools.GetActive(MessageSetup))
				{
					SetupEsci();
					flagBackButton = false;
				}
				else if(NGUITools.GetActive(WindowBrowser))
				{
					BackBrowser();
					flagBackButton = false;
				}
				else if(NGUITools.GetActive(MessageMessaggio))
				{
					MessaggioEsci();
					flagBackButton = false;
				}
				// If a dialog closed, or the panel is down, ScuolaGuidaEsci runs. For example,
				// with the panel down and no dialog open, flagBackButton stays true, but
				// flagPannelloGiu is true, so the panel slides up. ScorreInAlto moves only when
				// the panel is below zero.
				if(!flagBackButton || flagPannelloGiu) ScuolaGuidaEsci();						
				flagBackButton=true;
			}
		}
    }
    
    /// <summary>
    /// Shared sound helpers, so every panel open and close plays the same clip.
    /// </summary>
    private void suonoApriFinestra()
	{
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreFinestra);
	}
	
	private void suonoChiudiFinestra()
	{
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
	}
}
