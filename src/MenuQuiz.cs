/*
 * Drives the quiz menu scene. On start it hides the popup windows and sums per-topic answer
 * statistics from a local database file. It uses those totals to fill the topic grid with scores,
 * texts and images, and to pick two most-missed and two least-practised topics for the shortcut
 * buttons. Every quiz button first passes an activation check. It then either loads the Quiz scene
 * with the chosen topic id stored in GlobalGen, or, in the classroom build, opens the login window
 * and records in LoginAzione which action to resume once the remote login answers successfully.
 */
using UnityEngine;
using System.Collections;

public class MenuQuiz : MonoBehaviour {
	
	public GameObject TestoGruppoSba, TestoGruppoSba2, TestoGruppoSvo, TestoGruppoSvo2;
	public GameObject PercentualeGruppoSba, PercentualeGruppoSba2;
	public GameObject WindowPerArgomento;
	public GameObject PerArgomentoGrid;
	public GameObject WindowLogin;
	public GameObject LoginEmail, LoginPassword, LoginCAS;
	public GameObject OggettoSpuntaLogin;
	public GameObject OggettoTitoloQuiz;
	public GameObject MessageBox;
	public GameObject MessageBoxText;
	public GameObject ButtonOk;
	public GameObject ButtonAnnulla;
	public GameObject Clessidra;
	public GameObject ButtonPiuSbagliato, ButtonPiuSbagliato2;
	public GameObject ButtonDaSvolgere, ButtonDaSvolgere2;

	/// <summary>
	/// Topic ids picked in Start for the four shortcut buttons and read later by their handlers and
	/// by the login coroutine; they stay 0 if Start finds no matching topic.
	/// </summary>
	private int IdArgomentoPiuSba, IdArgomentoPiuSba2, IdArgomentodaSvo, IdArgomentodaSvo2;
	private Animator animatorWindows;
	private Animator animatorWindowsMsgBox;
	private Animator animatorLogin;
	/// <summary>
	/// Which action to resume after a successful classroom login: 1 exam simulation, 2 topic from
	/// the grid, 3 and 4 most-missed topics, 5 and 6 least-practised topics.
	/// </summary>
	private int LoginAzione;
	/// <summary>
	/// Name of the grid button pressed before the login window opened, parsed as the topic id when
	/// LoginAzione is 2.
	/// </summary>
	private string LoginNomeOgg;
	/// <summary>
	/// Written by TestAttivazione and read right after it by each quiz handler, so the call must
	/// come first.
	/// </summary>
	private bool testAttivazione;
	/// <summary>
	/// Hashed once so every close animation can fire the same trigger without hashing the string
	/// again.
	/// </summary>
	private int chiudiHash = Animator.StringToHash ("Chiudi");

	private void Start () {

		// The classroom build hides the four shortcut buttons and retitles the scene.
		if (GlobalGen.instance.VersioneAula) {
			NGUITools.SetActive(ButtonPiuSbagliato,false);
			NGUITools.SetActive(ButtonPiuSbagliato2,false);
			NGUITools.SetActive(ButtonDaSvolgere,false);
			NGUITools.SetActive(ButtonDaSvolgere2,false);
			OggettoTitoloQuiz.GetComponent<UILabel>().text = "Quiz Aula";
		}
		
		// Each popup is centred and deactivated at start, and its Animator is cached for the close
		// animation; a missing reference leaves the animator null, which the close handlers check.
		if (WindowLogin)
		{
			WindowLogin.transform.position = new Vector3(0f,0f,0f);
			NGUITools.SetActive(WindowLogin, false);
			animatorLogin = WindowLogin.GetComponent<Animator> ();
		}
		
		if (WindowPerArgomento)
		{
			WindowPerArgomento.transform.position = new Vector3(0f,0f,0f);
			NGUITools.SetActive(WindowPerArgomento, false);
			animatorWindows = WindowPerArgomento.GetComponent<Animator> ();
		}
		
		if (MessageBox)
		{
			NGUITools.SetActive(MessageBox, false);
			animatorWindowsMsgBox = MessageBox.GetComponent<Animator> ();
		}

		if (Clessidra)
		{
			Clessidra.transform.position = new Vector3(0f, 0f, 0f);
			NGUITools.SetActive(Clessidra, false);
		}

		var bd = new Basedati ("basedati.db");
		// One row of sums over all statistics rows, giving questions asked and correct answers for
		// each of the 25 topics.
		var stat = bd.con.Query<STATISTICHE>("SELECT sum (domande01) as domande01, sum (esatte01)  as esatte01, sum (domande02) as domande02, sum (esatte02)  as esatte02, sum (domande03) as domande03, sum (esatte03)  as esatte03, sum (domande04) as domande04, sum (esatte04)  as esatte04, sum (domande05) as domande05, sum (esatte05)  as esatte05, sum (domande06) as domande06, sum (esatte06)  as esatte06, sum (domande07) as domande07, sum (esatte07)  as esatte07, sum (domande08) as domande08, sum (esatte08)  as esatte08, sum (domande09) as domande09, sum (esatte09)  as esatte09, sum (domande10) as domande10, sum (esatte10)  as esatte10, sum (domande11) as domande11, sum (esatte11)  as esatte11, sum (domande12) as domande12, sum (esatte12)  as esatte12, sum (domande13) as domande13, sum (esatte13)  as esatte13, sum (domande14) as domande14, sum (esatte14)  as esatte14, sum (domande15) as domande15, sum (esatte15)  as esatte15, sum (domande16) as domande16, sum (esatte16)  as esatte16, sum (domande17) as domande17, sum (esatte17)  as esatte17, sum (domande18) as domande18, sum (esatte18)  as esatte18, sum (domande19) as domande19, sum (esatte19)  as esatte19, sum (domande20) as domande20, sum (esatte20)  as esatte20, sum (domande21) as domande21, sum (esatte21)  as esatte21, sum (domande22) as domande22, sum (esatte22)  as esatte22, sum (domande23) as domande23, sum (esatte23)  as esatte23, sum (domande24) as domande24, sum (esatte24)  as esatte24, sum (domande25) as domande25, sum (esatte25)  as esatte25  FROM STATISTICHE");
		var TotStat = new System.Collections.Generic.List<TotaliStatistiche>();
		// The first argument is correct answers divided by questions asked. When a topic has no
		// questions this is 0/0, which is NaN, and later code treats NaN as no data.
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte01/(float)stat[0].domande01,stat[0].domande01,1));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte02/(float)stat[0].domande02,stat[0].domande02,2));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte03/(float)stat[0].domande03,stat[0].domande03,3));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte04/(float)stat[0].domande04,stat[0].domande04,4));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte05/(float)stat[0].domande05,stat[0].domande05,5));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte06/(float)stat[0].domande06,stat[0].domande06,6));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte07/(float)stat[0].domande07,stat[0].domande07,7));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte08/(float)stat[0].domande08,stat[0].domande08,8));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte09/(float)stat[0].domande09,stat[0].domande09,9));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte10/(float)stat[0].domande10,stat[0].domande10,10));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte11/(float)stat[0].domande11,stat[0].domande11,11));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte12/(float)stat[0].domande12,stat[0].domande12,12));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte13/(float)stat[0].domande13,stat[0].domande13,13));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte14/(float)stat[0].domande14,stat[0].domande14,14));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte15/(float)stat[0].domande15,stat[0].domande15,15));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte16/(float)stat[0].domande16,stat[0].domande16,16));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte17/(float)stat[0].domande17,stat[0].domande17,17));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte18/(float)stat[0].domande18,stat[0].domande18,18));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte19/(float)stat[0].domande19,stat[0].domande19,19));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte20/(float)stat[0].domande20,stat[0].domande20,20));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte21/(float)stat[0].domande21,stat[0].domande21,21));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte22/(float)stat[0].domande22,stat[0].domande22,22));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte23/(float)stat[0].domande23,stat[0].domande23,23));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte24/(float)stat[0].domande24,stat[0].domande24,24));
		TotStat.Add(new TotaliStatistiche((float)stat[0].esatte25/(float)stat[0].domande25,stat[0].domande25,25));
		// Orders by percErrori ascending; ties put the topic with more questions first. NaN
		// compares below every number, so topics without data come first, which is why later loops
		// skip NaN entries.
		TotStat.Sort((c1,c2) => 
                     { 
		                    int retval = c1.percErrori.CompareTo(c2.percErrori); 
		                    if (retval == 0) 
		                    return c2.domande.CompareTo(c1.domande); 
		                    return retval;
	                 	});

		// Each grid child is named with its numeric topic id; int.Parse throws if a child name is
		// not a number. Child 1 holds the score label and child 2 is hidden when there is nothing
		// to show.
		for (int i=0; i<25; i++)
		{
			foreach(Transform child in PerArgomentoGrid.transform)
			{
				if(TotStat[i].idargomento == int.Parse(child.name))
				{
					if (double.IsNaN(TotStat[i].percErrori) || GlobalGen.instance.VersioneAula)
					{
						child.GetChild(1).GetComponent<UILabel>().text = string.Empty;
						NGUITools.SetActive(child.GetChild(2).gameObject, false);
					}
					else
					{
						// The shown value is 100 minus the ratio rounded to two decimals times
						// 100. For example, 0.86 gives 100 - 86 = 14, above 10, so the second
						// colour is used; 0.95 gives 5, so the green colour is used.
						if (100 - System.Math.Round(TotStat[i].percErrori, 2)*100 <= 10)
							child.GetChild(1).GetComponent<UILabel> ().color = new Color(52f/255f, 188f/255f, 98f/255f, 255f/255f);
						else
							child.GetChild(1).GetComponent<UILabel> ().color = new Color(298f/255f, 0f, 0f, 255f/255f);
						// G15 keeps up to 15 significant digits, which hides the small binary
						// residue left by the multiplication, so 14 prints as 14%.
						child.GetChild(1).GetComponent<UILabel> ().text = (100 - System.Math.Round(TotStat[i].percErrori, 2) * 100).ToString ("G15") + "%";
					}
					break;
				}
			}

		}

		// Labels are cleared first so they stay empty when no topic has data.
		TestoGruppoSba.GetComponent<UILabel>().text = string.Empty;
		PercentualeGruppoSba.GetComponent<UILabel>().text = string.Empty;
		TestoGruppoSba2.GetComponent<UILabel>().text = string.Empty;
		PercentualeGruppoSba2.GetComponent<UILabel>().text = string.Empty;

		// n is incremented before the check, so when the loop breaks at index i it holds i + 1,
		// and the next loop starts just after the first topic found. If none has data, n ends at
		// 25 and the second loop does not run.
		int n = 0;

		for (int i=0; i<25; i++)
		{	
			n ++;
			if (!double.IsNaN(TotStat[i].percErrori))
			{
				// ARG[0] assumes the ARGOMENTI table has a row for this id; an empty result would
				// throw here.
				var ARG = bd.con.Query<ARGOMENTI>("SELECT _id, Testo from ARGOMENTI WHERE _id =?", TotStat[i].idargomento);					
				TestoGruppoSba.GetComponent<UILabel>().text = ARG[0].testo;
				if (100 - System.Math.Round(TotStat[i].percErrori, 2)*100 <= 10)
					PercentualeGruppoSba.GetComponent<UILabel> ().color = new Color(52f/255f, 188f/255f, 98f/255f, 255f/255f);
				else
					PercentualeGruppoSba.GetComponent<UILabel> ().color = new Color(298f/255f, 0f, 0f, 255f/255f);
				PercentualeGruppoSba.GetComponent<UILabel>().text = (100 - System.Math.Round(TotStat[i].percErrori, 2)*100).ToString("G15") + "%";
				IdArgomentoPiuSba = TotStat[i].idargomento;
				break;
			}
		}

		for (int i = n; i < 25; i++)
		{	
			if (!double.IsNaN(TotStat[i].percErrori))
			{
				var ARG = bd.con.Query<ARGOMENTI>("SELECT _id, Testo from ARGOMENTI WHERE _id =?", TotStat[i].idargomento);					
				TestoGruppoSba2.GetComponent<UILabel>().text = ARG[0].testo;
				if (100 - System.Math.Round(TotStat[i].percErrori, 2)*100 <= 10)
					PercentualeGruppoSba2.GetComponent<UILabel> ().color = new Color(52f/255f, 188f/255f, 98f/255f, 255f/255f);
				else
					PercentualeGruppoSba2.GetComponent<UILabel> ().color = new Color(298f/255f, 0f, 0f, 255f/255f);
				PercentualeGruppoSba2.GetComponent<UILabel>().text = (100 - System.Math.Round(TotStat[i].percErrori, 2)*100).ToString("G15") + "%";
				IdArgomentoPiuSba2 = TotStat[i].idargomento;
				break;
			}
		}
		
		// Re-sorts by questions asked, fewest first, with ties broken by the higher percErrori
		// first, so index 0 is the least-practised topic.
		TotStat.Sort((c1,c2) => 
                     { 
		                    int retval = c1.domande.CompareTo(c2.domande); 
		                    if (retval == 0) 
		                    return c2.percErrori.CompareTo(c1.percErrori); 
		                    return retval;
	                 	});
		var ARG1 = bd.con.Query<ARGOMENTI>("SELECT _id, Testo from ARGOMENTI WHERE _id =?", TotStat[0].idargomento);					

		// Topics are split into ids 1 to 15 and 16 to 25. The least-practised topic fills the
		// label of its own group, and the loop then looks for the first topic of the other group
		// in the same order for the other label.
		if (TotStat[0].idargomento<16)
		{
			TestoGruppoSvo.GetComponent<UILabel>().text = ARG1[0].testo;
			IdArgomentodaSvo = TotStat[0].idargomento;
			for (int i=1; i<25; i++)  
			{
				if (TotStat[i].idargomento>15)
				{
					ARG1 = bd.con.Query<ARGOMENTI>("SELECT _id, Testo from ARGOMENTI WHERE _id =?", TotStat[i].idargomento);					
					TestoGruppoSvo2.GetComponent<UILabel>().text = ARG1[0].testo;
					IdArgomentodaSvo2 = TotStat[i].idargomento;
					break;
				}
			}
		}
		else
		{
			TestoGruppoSvo2.GetComponent<UILabel>().text = ARG1[0].testo;
			IdArgomentodaSvo2 = TotStat[0].idargomento;
			for (int i=1; i<25; i++)  
			{
				if (TotStat[i].idargomento<16)
				{
					ARG1 = bd.con.Query<ARGOMENTI>("SELECT _id, Testo from ARGOMENTI WHERE _id =?", TotStat[i].idargomento);					
					TestoGruppoSvo.GetComponent<UILabel>().text = ARG1[0].testo;	
					IdArgomentodaSvo = TotStat[i].idargomento;
					break;
				}
			}
		}
		
		
		// Second pass over all topics to set each grid cell's short text and, when an image name
		// is stored, its picture.
		ARG1 = bd.con.Query<ARGOMENTI>("SELECT _id, testo_breve, img from ARGOMENTI order by _id");					
		foreach (var oggetto in ARG1)
		{
			foreach(Transform child in PerArgomentoGrid.transform)
			{
				if(oggetto._id == int.Parse(child.name))
				{
					child.GetChild(0).GetComponent<UILabel>().text = oggetto.testo_breve;
					if(oggetto.img != null )
					{
						// The texture is loaded from Resources under "Img/Quiz/img" followed by
						// the stored name; Resources.Load returns null when no asset matches,
						// which leaves the cell without a texture.
						var txt = Resources.Load("Img/Quiz/img" + oggetto.img, typeof(Texture2D)) as Texture2D;
						child.GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = txt;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true in the classroom build after opening the login window, telling the caller to
	/// stop and let the login coroutine finish the action; otherwise returns false so the caller
	/// proceeds directly.
	/// </summary>
	bool TestAula()
	{
		if (GlobalGen.instance.VersioneAula)
		{
			LoginCAS.GetComponent<UIInput>().value = GlobalGen.instance.CodiceAutoscula;
			System.DateTime Ora = System.DateTime.Now;
			// The last login time is stored as the string form of DateTime.ToBinary, so FromBinary
			// restores it. Saved user and password are only pre-filled when that login happened
			// less than one hour ago.
			string ultimaData = PlayerPrefs.GetString("UltimaLogin");
			if (ultimaData != string.Empty)
			{
				long temp = System.Convert.ToInt64(ultimaData);
				System.DateTime oldDate = System.DateTime.FromBinary(temp);	
				if (Ora.Subtract(oldDate).TotalHours < 1) 
				{
					LoginEmail.GetComponent<UIInput>().value = PlayerPrefs.GetString("UltimaLoginUser");
					LoginPassword.GetComponent<UIInput>().value = PlayerPrefs.GetString("UltimaLoginPwd");
				}
			}
			NGUITools.SetActive(WindowLogin,true);
			return true;
		}	
		return false;
	}

	void TestAttivazione()
	{
		// Blocks quiz access only when all three conditions hold: VersioneApp is 0, the app is not
		// activated, and running without activation is not allowed. It shows a message box with
		// only Ok enabled.
		if (GlobalGen.instance.VersioneApp == 0 && GlobalGen.instance.AppAttivata == false && GlobalGen.instance.SenzaAttivazione == false)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Per Attivare questa Funzione è necessario connettersi all'Autoscuola almeno una Volta";
			NGUITools.SetActive(MessageBox, true);
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
			testAttivazione = false;
		}
		else
			testAttivazione = true;
	}


	/// <summary>
	/// Exam simulation uses topic id 0 and sets InSimulaEsame, unlike the per-topic handlers.
	/// </summary>
	public void SimulazioneEsame ()
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 1;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreQuiz);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = 0;
				GlobalGen.instance.InSimulaEsame = true;
				Application.LoadLevel ("Quiz");
			}
		}
	}

	public void OkLogin()
	{
		TestConnessione();
	}

	public void PerArgomento ()
	{
		NGUITools.SetActive(WindowPerArgomento, true);
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreFinestra);
	}

	public void ArgomentoPiuSbagliato ()
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 3;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = IdArgomentoPiuSba;
				GlobalGen.instance.InSimulaEsame = false;
				Application.LoadLevel ("Quiz");
			}
		}
	}

	public void ArgomentoPiuSbagliato2 ()
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 4;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = IdArgomentoPiuSba2;
				GlobalGen.instance.InSimulaEsame = false;
				Application.LoadLevel ("Quiz");
			}
		}
	}

	public void ArgomentoDaSvolgere ()
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 5;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = IdArgomentodaSvo;
				GlobalGen.instance.InSimulaEsame = false;
				Application.LoadLevel ("Quiz");
			}
		}		
	}

	public void ArgomentoDaSvolgere2 ()
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 6;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = IdArgomentodaSvo2;
				GlobalGen.instance.InSimulaEsame = false;
				Application.LoadLevel ("Quiz");
			}
		}		
	}

	/// <summary>
	/// The banner is hidden before returning to Main, but only when ads are on and not removed.
	/// </summary>
	public void Back ()
	{
		if (!GlobalGen.instance.SenzaPubblicita && GlobalGen.instance.AdMobAttivo)
		{
			TalroDor.Ads.AdsManager.instance.HideBanner();
		}
		Application.LoadLevel("Main");
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeScena);	
	}
    
	/// <summary>
	/// Waits for the close animation started by BackPerArgomento before deactivating the window;
	/// the same half-second delay is used for the message box and the login window.
	/// </summary>
	IEnumerator ChiudeFinestraPerArgomento()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(WindowPerArgomento, false); 
	}


	public void BackPerArgomento ()
	{
		if (animatorWindows)
			animatorWindows.SetTrigger(chiudiHash);
		StartCoroutine (ChiudeFinestraPerArgomento ());
		MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoChiudeFinestra);
	}
	

	/// <summary>
	/// x is the grid button itself; its name is the topic id and is also kept in LoginNomeOgg in
	/// case the login window intercepts the action.
	/// </summary>
	public void EsamePerArgomento (GameObject x)
	{
		TestAttivazione();
		if (testAttivazione)
		{
			LoginAzione = 2;
			LoginNomeOgg = x.name;
			if(!TestAula())
			{
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
				NGUITools.SetActive(Clessidra, true);
				GlobalGen.instance.IdArgomento = int.Parse (x.name);
				GlobalGen.instance.InSimulaEsame = false;
				Application.LoadLevel ("Quiz");
			}
		}
	}

	IEnumerator ChiudeFinestraMsgBox()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(MessageBox,false); 
	}

	/// <summary>
	/// Ok and Annulla close the message box the same way; they differ only in which of them the
	/// caller enabled.
	/// </summary>
	public void MessaggioOk()
	{
		if (animatorWindowsMsgBox)
			animatorWindowsMsgBox.SetTrigger(chiudiHash);
		StartCoroutine(ChiudeFinestraMsgBox());
	}
    

	public void MessaggioAnnulla()
	{
		if (animatorWindowsMsgBox)
			animatorWindowsMsgBox.SetTrigger(chiudiHash);
		StartCoroutine(ChiudeFinestraMsgBox());
	}



	IEnumerator ChiudeFinestraLogin()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(WindowLogin, false); 
	}

	public void LoginAnnulla()
	{
		if (animatorLogin)
			animatorLogin.SetTrigger(chiudiHash);
		StartCoroutine(ChiudeFinestraLogin());
	}

	/// <summary>
	/// Runs as a coroutine because it waits for the web request. It checks the fields first, then
	/// posts the form and acts on the reply.
	/// </summary>
	IEnumerator testConnessione()
	{
		if (LoginCAS.GetComponent<UIInput>().value == string.Empty)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire i dati Aula nelle Impostazioni";
			NGUITools.SetActive(MessageBox, true);
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else if (LoginEmail.GetComponent<UIInput>().value == string.Empty || LoginPassword.GetComponent<UIInput>().value == string.Empty)
		{
			MessageBoxText.GetComponent<UILabel>().text = "Inserire i dati di Login";
			NGUITools.SetActive(MessageBox, true);
			ButtonOk.GetComponent<UIButton>().isEnabled = true;
			ButtonAnnulla.GetComponent<UIButton>().isEnabled = false;
			MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
		}
		else
		{
			WWWForm form = new WWWForm();
			// The trimmed email is written back to the field, so the same value is posted and
			// later stored.
			LoginEmail.GetComponent<UIInput>().value = LoginEmail.GetComponent<UIInput>().value.Trim ();
			// Drops the first three characters of the school code before posting; Math.Min keeps
			// Remove from throwing when the code is shorter than three characters.
			form.AddField("cas_da_passare", LoginCAS.GetComponent<UIInput>().value.Remove(0,System.Math.Min(3, LoginCAS.GetComponent<UIInput>().value.Length)));
			form.AddField("login_da_passare", LoginEmail.GetComponent<UIInput>().value);
			form.AddField("pwd_da_passare", LoginPassword.GetComponent<UIInput>().value);
			WWW download = new WWW("http://www.quizserver.example/TuaAppScuolaGuida/AreaRiservata/test-dati-tua-app-scuola-guida741.php", form);
			// Yielding the WWW object suspends the coroutine until the download has finished.
			yield return download;
			
			int found = 0;
			// The reply is only searched for markers; its structure is not parsed.
			found = download.text.IndexOf("OK", 0);
			if (found > 0)
			{
				GlobalGen.instance.LoginRemota = LoginEmail.GetComponent<UIInput>().value;
				GlobalGen.instance.PasswordRemota = LoginPassword.GetComponent<UIInput>().value;
				// With the remember toggle on, the time and credentials are saved for the one-hour
				// prefill in TestAula. Otherwise only user and password are cleared, and the
				// stored time is left as it was.
				if (OggettoSpuntaLogin.GetComponent<UIToggle>().value)
				{
					PlayerPrefs.SetString("UltimaLogin", System.DateTime.Now.ToBinary().ToString());
					PlayerPrefs.SetString("UltimaLoginUser", LoginEmail.GetComponent<UIInput>().value);
					PlayerPrefs.SetString("UltimaLoginPwd", LoginPassword.GetComponent<UIInput>().value);
				}
				else
				{
					PlayerPrefs.SetString("UltimaLoginUser", string.Empty);
					PlayerPrefs.SetString("UltimaLoginPwd", string.Empty);					
				}
				// Replays the action recorded in LoginAzione by the handler that opened the login
				// window, with the same topic id and exam flag it would have set.
				if (LoginAzione == 1)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreQuiz);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = 0;
					GlobalGen.instance.InSimulaEsame = true;
					Application.LoadLevel("Quiz");
				}
				else if (LoginAzione == 2)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = int.Parse (LoginNomeOgg);
					GlobalGen.instance.InSimulaEsame = false;
					Application.LoadLevel ("Quiz");
					Application.LoadLevel ("Quiz");
				}
				else if (LoginAzione == 3)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = IdArgomentoPiuSba;
					GlobalGen.instance.InSimulaEsame = false;
					Application.LoadLevel ("Quiz");
				}
				else if (LoginAzione == 4)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = IdArgomentoPiuSba2;
					GlobalGen.instance.InSimulaEsame = false;
					Application.LoadLevel ("Quiz");
				}
				else if (LoginAzione == 5)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = IdArgomentodaSvo;
					GlobalGen.instance.InSimulaEsame = false;
					Application.LoadLevel ("Quiz");
				}
				else if (LoginAzione == 6)
				{
					MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoApreScena);
					NGUITools.SetActive(Clessidra, true);
					GlobalGen.instance.IdArgomento = IdArgomentodaSvo2;
					GlobalGen.instance.InSimulaEsame = false;
					Application.LoadLevel ("Quiz");
				}
			}
			else
			{
				// Checks for two error markers in turn. When one matches, the message box shows
				// only Annulla enabled; when neither matches, no message is shown, but the error
				// sound still plays.
				found = download.text.IndexOf("myE4", 0);
				if (found > 0)
				{
					MessageBoxText.GetComponent<UILabel>().text = "Password Errata";
					NGUITools.SetActive(MessageBox, true);
					ButtonOk.GetComponent<UIButton>().isEnabled = false;
					ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
				}
				else
				{
					found = download.text.IndexOf("myE1", 0);
					if (found > 0)
					{
						MessageBoxText.GetComponent<UILabel>().text = "Codice Utente Allievo o Codice Autoscuola Errata";
						NGUITools.SetActive(MessageBox, true);
						ButtonOk.GetComponent<UIButton>().isEnabled = false;
						ButtonAnnulla.GetComponent<UIButton>().isEnabled = true;
					}
				}
				MyUnitySingleton.Instance.Play(GlobalGen.instance.SuonoErrore);
			}
		}
	}

	/// <summary>
	/// Public entry for UI events, which need a method rather than a coroutine; OkLogin reaches it
	/// the same way.
	/// </summary>
	public void TestConnessione()
	{
		StartCoroutine(testConnessione());
	}

	void Update () 
	{
		// On Android the Escape key is the system back button: it closes the topic window when
		// that is open, and otherwise leaves the scene.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				if (NGUITools.GetActive(WindowPerArgomento))
				{
					BackPerArgomento(); 
				}
				else
				{
					Back();
				}
			}
		}
	}
}
