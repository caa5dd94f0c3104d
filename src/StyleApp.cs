/*
 * Themes a menu screen once at Start from the settings in GlobalGen: it chooses sprite names for
 * the frames and inner faces of eight buttons, the static and moving backgrounds, three dots, and
 * optional screw and stitch decorations, plus tint colours, then writes them onto the assigned
 * NGUI objects. Four settings drive it: StileBottoni, StileInternoBottoni, StileSfondo and
 * NascondiBordoBottone. The if-blocks run one after another and later ones overwrite values set
 * earlier, so their order decides which setting wins. Every assigned object must carry a UISprite,
 * and each button must also carry a UIButton and have a first child with a UISprite.
 */
using UnityEngine;

public class StyleApp : MonoBehaviour {

	public GameObject button1;
	public GameObject button2;
	public GameObject button3;
	public GameObject button4;
	public GameObject button5;
	public GameObject button6;
	public GameObject button7;
	public GameObject button8;
	
	public GameObject sfondo1;
	public GameObject sfondo2;
	public GameObject sfondo3;
	public GameObject sfondo4;
	public GameObject sfondo5;
	public GameObject sfondo6;


	public GameObject sfondoVel1;
	public GameObject sfondoVel2;
	public GameObject sfondoVel3;
	public GameObject sfondoVel4;
	public GameObject sfondoVel5;

	public GameObject punto1;
	public GameObject punto2;
	public GameObject punto3;

	public GameObject vite1;
	public GameObject vite2;

	public GameObject cucitura1;
	public GameObject cucitura2;

	
	public GameObject sfondoInMovimento;
	
	// Use this for initialization
	void Start () 
	{
		// A setting that no branch matches leaves its string empty, so the sprites it feeds get an
		// empty name.
		string sBottoni="";
		string sSfondo="";
		string sSfondoInMovimento="";
		string sPunto="";

		if (GlobalGen.instance.StileBottoni==0)
		{ 
			sBottoni="btn_bianco";
		}
		if (GlobalGen.instance.StileBottoni==1)
		{ 
			sBottoni="btn_bianco_fx";
		}
		if (GlobalGen.instance.StileBottoni==2)
		{ 
			sBottoni="btn_bianco_fx_2";
		}

		// Both spriteName and the UIButton's normalSprite are set, because UIButton goes back to
		// normalSprite after hover or press and would otherwise restore the old frame.
		button1.GetComponent<UISprite>().spriteName =sBottoni;
		button2.GetComponent<UISprite>().spriteName =sBottoni;
		button3.GetComponent<UISprite>().spriteName =sBottoni;
		button4.GetComponent<UISprite>().spriteName =sBottoni;
		button5.GetComponent<UISprite>().spriteName =sBottoni;
		button6.GetComponent<UISprite>().spriteName =sBottoni;
		button7.GetComponent<UISprite>().spriteName =sBottoni;
		button8.GetComponent<UISprite>().spriteName =sBottoni;

		button1.GetComponent<UIButton>().normalSprite =sBottoni;
		button2.GetComponent<UIButton>().normalSprite =sBottoni;
		button3.GetComponent<UIButton>().normalSprite =sBottoni;
		button4.GetComponent<UIButton>().normalSprite =sBottoni;
		button5.GetComponent<UIButton>().normalSprite =sBottoni;
		button6.GetComponent<UIButton>().normalSprite =sBottoni;
		button7.GetComponent<UIButton>().normalSprite =sBottoni;
		button8.GetComponent<UIButton>().normalSprite =sBottoni;

		// sBottoni is reused here and from now on names the inner face sprite, not the frame.
		if (GlobalGen.instance.StileInternoBottoni==0)
		{ 
			sBottoni="";
		}
		if (GlobalGen.instance.StileInternoBottoni==1)
		{ 
			sBottoni="btn_asfalto";
		}
		if (GlobalGen.instance.StileInternoBottoni==2)
		{ 
			sBottoni="btn_pelle";
		}
		// The inner face is taken as each button's first child; a button with no children throws
		// here.
		button1.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button2.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button3.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button4.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button5.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button6.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button7.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;
		button8.transform.GetChild(0).GetComponent<UISprite>().spriteName =sBottoni;


		// By default the tint is a warm off-white, with green and blue lowered to about 0.93 and
		// 0.81, and ColoreVel is opaque white.
		Color ColoreVel = new Color(1f,1f,1f,1f);
		Color ColoreSfondo = new Color(1f,1f*0.9254902f,1f*0.80784315f,1f);
		// This block sets the same variables as each StileSfondo block below, and those overwrite
		// all of them, so its values stand only when StileSfondo is outside 0 to 2. From here on
		// sBottoni names the sprite for sfondo1.
		if (GlobalGen.instance.StileInternoBottoni==0)
		{ 
			sBottoni="wood-pattern";
			sSfondo="wood-pattern";
			sSfondoInMovimento="wood-pattern";
			ColoreSfondo = new Color(1f,1f*0.9254902f,1f*0.80784315f,1f);
			// Alpha 0 makes the sfondoVel sprites invisible; each of the four blocks sets it, so
			// they show only in the default opaque white.
			ColoreVel = new Color(1f,1f,1f,0f);
			vite1.GetComponent<UISprite>().spriteName="";
			vite2.GetComponent<UISprite>().spriteName="";

			cucitura1.GetComponent<UISprite>().spriteName="";
			cucitura2.GetComponent<UISprite>().spriteName="";

			sPunto="pun_leg";
		}

		if (GlobalGen.instance.StileSfondo==0)
		{ 
			sBottoni="wood-pattern";
			sSfondo="wood-pattern";
			sSfondoInMovimento="wood-pattern";
			// Here the wood pattern is drawn in untinted white, while the other style screens in
			// this program tint it warm for the same setting.
			ColoreSfondo = new Color(1f,1f,1f,1f);
			ColoreVel = new Color(1f,1f,1f,0f);
			vite1.GetComponent<UISprite>().spriteName="";
			vite2.GetComponent<UISprite>().spriteName="";

			cucitura1.GetComponent<UISprite>().spriteName="";
			cucitura2.GetComponent<UISprite>().spriteName="";

			sPunto="pun_leg";
		}

		if (GlobalGen.instance.StileSfondo==1)
		{ 
			sBottoni="sfo_silver_senza";
			sSfondo="sfo_silver_senza";
			// The static backgrounds use one silver sprite and the moving background uses another.
			sSfondoInMovimento="sfo_silver";
			ColoreSfondo = new Color(1f,1f,1f,1f);
			ColoreVel = new Color(1f,1f,1f,0f);
			vite1.GetComponent<UISprite>().spriteName="";
			vite2.GetComponent<UISprite>().spriteName="";

			cucitura1.GetComponent<UISprite>().spriteName="";
			cucitura2.GetComponent<UISprite>().spriteName="";

			sPunto="pun_met";
		}

		if (GlobalGen.instance.StileSfondo==2)
		{ 
			sBottoni="pelle-bianca";
			sSfondo="pelle-bianca";
			sSfondoInMovimento="pelle-bianca";
			ColoreSfondo = new Color(1f,1f,1f,1f);
			ColoreVel = new Color(1f,1f,1f,0f);


			vite1.GetComponent<UISprite>().spriteName="";
			vite2.GetComponent<UISprite>().spriteName="";

			// Leather is the only style that shows stitch sprites; the screw sprites are cleared
			// in every branch.
			cucitura1.GetComponent<UISprite>().spriteName="cucitura";
			cucitura2.GetComponent<UISprite>().spriteName="cucitura";

			sPunto="pun_pel";
		}

		// sfondo1 takes sBottoni rather than sSfondo. If no background block matched, it therefore
		// still holds the inner face sprite name chosen above.
		sfondo1.GetComponent<UISprite>().spriteName =sBottoni;
		sfondo1.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo2.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo2.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo3.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo3.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo4.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo4.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo5.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo5.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo6.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo6.GetComponent<UISprite>().color =ColoreSfondo;

		sfondoInMovimento.GetComponent<UISprite>().spriteName =sSfondoInMovimento;
		// For leather, the moving background and the stitches are tinted with ColoreSfondoPelle
		// instead of ColoreSfondo.
		if (GlobalGen.instance.StileSfondo==2)
		{ 
			sfondoInMovimento.GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoPelle;	

			cucitura1.GetComponent<UISprite>().color=GlobalGen.instance.ColoreSfondoPelle;	
			cucitura2.GetComponent<UISprite>().color=GlobalGen.instance.ColoreSfondoPelle;	
		}
		else
		{
			sfondoInMovimento.GetComponent<UISprite>().color =ColoreSfondo;
		}

		// Only the leather inner face is recoloured; the other inner styles keep the colour set in
		// the scene.
		if (GlobalGen.instance.StileInternoBottoni==2)
		{ 
			button1.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button2.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button3.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button4.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button5.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button6.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button7.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
			button8.transform.GetChild(0).GetComponent<UISprite>().color =GlobalGen.instance.ColoreSfondoBottPelle;
		}


		sfondoVel1.GetComponent<UISprite>().color =ColoreVel;
		sfondoVel2.GetComponent<UISprite>().color =ColoreVel;
		sfondoVel3.GetComponent<UISprite>().color =ColoreVel;
		sfondoVel4.GetComponent<UISprite>().color =ColoreVel;
		sfondoVel5.GetComponent<UISprite>().color =ColoreVel;


		// sPunto stays empty when StileSfondo is outside 0 to 2 and StileInternoBottoni is not 0,
		// so the dots lose their sprite.
		punto1.GetComponent<UISprite>().spriteName =sPunto;
		punto2.GetComponent<UISprite>().spriteName =sPunto;
		punto3.GetComponent<UISprite>().spriteName =sPunto;

		// Enlarges each inner face by 11% in X and Y around its pivot, leaving Z at 1; when the
		// flag is false the scale set in the scene is kept.
		if (GlobalGen.instance.NascondiBordoBottone==true)
		{ 
			button1.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button2.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button3.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button4.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button5.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button6.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button7.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
			button8.transform.GetChild(0).localScale = new Vector3(1.11f, 1.11f, 1f);
		}

	}
}
