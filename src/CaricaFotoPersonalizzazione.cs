/*
 * Loads three images from Resources when the scene starts and shows them in the three assigned
 * texture widgets, each at a fixed size of 392 by 334.
 */
using UnityEngine;
using SQLite4Unity3d;

public class CaricaFotoPersonalizzazione : MonoBehaviour {
	
	public GameObject Foto1;
	public GameObject Foto2;
	public GameObject Foto3;
	
	void Start () {
		
		// The path is relative to a Resources folder and leaves out the file extension.
		Texture2D tmpTexture = (Texture2D)Resources.Load ("Personalizzazione/01", typeof(Texture2D));
		Foto1.GetComponent<UITexture>().mainTexture = tmpTexture;
		Foto1.GetComponent<UITexture>().MakePixelPerfect();
		// Width and height are set after MakePixelPerfect, so the fixed 392 by 334 size is what
		// the widget keeps.
		Foto1.GetComponent<UITexture>().width = 392;
		Foto1.GetComponent<UITexture>().height = 334;
			
		tmpTexture = (Texture2D)Resources.Load ("Personalizzazione/02", typeof(Texture2D));
		Foto2.GetComponent<UITexture>().mainTexture = tmpTexture;
		Foto2.GetComponent<UITexture>().MakePixelPerfect();
		Foto2.GetComponent<UITexture>().width = 392;
		Foto2.GetComponent<UITexture>().height = 334;	
		
		tmpTexture = (Texture2D)Resources.Load ("Personalizzazione/03", typeof(Texture2D));
		Foto3.GetComponent<UITexture>().mainTexture = tmpTexture;
		Foto3.GetComponent<UITexture>().MakePixelPerfect();
		Foto3.GetComponent<UITexture>().width = 392;
		Foto3.GetComponent<UITexture>().height = 334;	
	}
}
