using UnityEngine;

public class GlobalGen : MonoBehaviour {

	public static GlobalGen instance;

	//se e' versionepatente o versioneAUla
	public VerApp VersioneApp;

	//Attiva senza attivazione
	public bool SenzaAttivazione = false;

	//identifica se è versione aula
	[HideInInspector]
	public bool VersioneAula = false;

	//Versione aula senza pubblicita
	public bool SenzaPubblicita = false;

	//Stili
	public int StileSfondo; 
	public int StileBottoni; 
	public int StileInternoBottoni = 0; 
	public Color ColoreSfondoPelle; 
	public Color ColoreSfondoBottPelle;

	//Impostazioni	
	public bool NascondiBordoBottone = false; 
	public bool MostraPercentualeManuale = false;

	//SUONI
	public AudioClip SuonoScorreSu; 
	public AudioClip SuonoScorreGiu; 
	public AudioClip SuonoApreFinestra; 
	public AudioClip SuonoChiudeFinestra;
	public AudioClip SuonoApreQuiz; 
	public AudioClip SuonoQuizSuperato; 
	public AudioClip SuonoApreScena; 
	public AudioClip SuonoChiudeScena; 
	public AudioClip SuonoErrore; 
	public AudioClip SuonoOK; 
	public AudioClip Jingle; 

	//Variabili generali Pubblicità
	[HideInInspector]
	public bool ConManuale = true;
	
	/// <summary>
	/// Advertising defaults are hidden from the inspector, so these initial values apply until code
	/// elsewhere assigns new ones.
	/// </summary>
	[HideInInspector]
	public bool AdMobAttivo = true;
	
	/// <summary>
	/// Separate iOS and Android values mirror the per-platform elements of the server's Item entry.
	/// </summary>
	[HideInInspector]
	public int ManualeFreqPub_IOS = 10;
	
	[HideInInspector]
	public int QuizFreqPub_IOS = 4;
	
	[HideInInspector]
	public int TipoPub_IOS = 2;
	
	[HideInInspector]
	public int ManualeFreqPub_AND = 10;

	[HideInInspector]
	public int QuizFreqPub_AND = 4;

	[HideInInspector]
	public int TipoPub_AND = 1;

	//Variabili generali
	public float Volume; 
	public bool SuonoON = true; 
	public int VersioneDb;	
	/// <summary>
	/// Runtime state set while the app runs, not configured in the inspector.
	/// </summary>
	[HideInInspector]
	public bool AppAttivata = false;	
	[HideInInspector]
	public int IdArgomento = 0; 	
	[HideInInspector]
	public bool InSimulaEsame = false; 
	[HideInInspector]
	public string CodiceAutoscula; 
	[HideInInspector]
	public string LoginRemota; 
	[HideInInspector]
	public string PasswordRemota; 
	[HideInInspector]
	public string MessaggioBlocco = ""; 
	[HideInInspector]
	public bool InAggiornamentoDB = false; 

	// Use this for initialization
	void Awake () { 
	
		// Keeps this object alive across scene loads so the settings survive scene changes.
		DontDestroyOnLoad (gameObject);
		// The first copy to wake becomes the shared instance; any later copy is destroyed with its
		// object and leaves the first one in place.
		if (instance == null) 
		{ 
			instance = this; 
		}  
		else if (instance != this) 
		{
			Destroy (gameObject);    
		}

	}
}
