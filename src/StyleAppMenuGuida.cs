/*
 * At Start, picks a background sprite and tint from GlobalGen.instance.StileSfondo and applies
 * both to four assigned UISprites. Style 0 gives the wood pattern with a warm tint, and styles 1
 * and 2 give silver or leather in plain white.
 */
using UnityEngine;

public class StyleAppMenuGuida : MonoBehaviour {


	public GameObject sfondo1;
	public GameObject sfondo2;
	public GameObject sfondo3;
	public GameObject sfondo4;

	// Use this for initialization
	void Start () {
		// For a value outside 0 to 2 the name stays empty and the warm tint stays, so all four
		// sprites go blank.
		string sSfondo="";
		Color ColoreSfondo = new Color(1f,1f*0.9254902f,1f*0.80784315f,1f);
		if (GlobalGen.instance.StileSfondo==0)
		{ 
			sSfondo="wood-pattern";
			ColoreSfondo = new Color(1f,1f*0.9254902f,1f*0.80784315f,1f);
		}

		if (GlobalGen.instance.StileSfondo==1)
		{ 
			sSfondo="sfo_silver_senza";
			ColoreSfondo = new Color(1f,1f,1f,1f);
		}

		if (GlobalGen.instance.StileSfondo==2)
		{ 
			sSfondo="pelle-bianca";
			ColoreSfondo = new Color(1f,1f,1f,1f);
		}
		sfondo1.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo1.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo2.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo2.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo3.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo3.GetComponent<UISprite>().color =ColoreSfondo;
		sfondo4.GetComponent<UISprite>().spriteName =sSfondo;
		sfondo4.GetComponent<UISprite>().color =ColoreSfondo;
	}
}
