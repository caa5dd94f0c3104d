/*
 * At Start, chooses a background sprite and tint from GlobalGen.instance.StileSfondo, in the same
 * way as the other style screens. It applies them to two UISprites, and to a third only in the
 * VersioneAula case.
 */
using UnityEngine;

public class StyleAppMenuQuiz : MonoBehaviour {


	public GameObject sfondo1;
	public GameObject sfondo2;
	public GameObject sfondo3;
	// Use this for initialization
	void Start () 
	{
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
		sfondo2.GetComponent<UISprite>().color = ColoreSfondo;
		// When VersioneAula is false, sfondo3 keeps the sprite and colour set in the scene, and it
		// need not hold a UISprite.
		if (GlobalGen.instance.VersioneAula == true) 
		{
			sfondo3.GetComponent<UISprite>().spriteName =sSfondo;
			sfondo3.GetComponent<UISprite>().color = ColoreSfondo;
		}
		
	}
}
