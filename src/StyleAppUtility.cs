/*
 * At Start, applies the background sprite and tint chosen by GlobalGen.instance.StileSfondo to two
 * assigned UISprites, using the same mapping as the other style screens.
 */
using UnityEngine;

public class StyleAppUtility : MonoBehaviour {

	public GameObject sfondo1;
	public GameObject sfondo2;
	// Use this for initialization
	void Start () {

		// Styles outside 0 to 2 leave both sprites with an empty name and the warm default tint.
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
	}
}
