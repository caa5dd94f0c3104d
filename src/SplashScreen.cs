/*
 * Runs the opening splash: Start loads a logo texture from Resources, hides the three UI objects
 * and starts a coroutine that reveals them in turn, with a sound shortly after. After the reveal
 * it waits for the database update flag on the GlobalGen singleton to clear. It then either shows
 * GlobalGen's blocking message in the Presenta label or loads the Main scene. Esci lets the user
 * skip ahead under the same two conditions.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	public GameObject PrisaFen;
	public GameObject Presenta;
	public GameObject Logo;
	public AudioClip AClip;
	private AudioSource Asource;



	// Use this for initialization
	void Start () {
		// An AudioSource must sit on this same object, or Suona fails when it plays the clip.
		Asource=GetComponent<AudioSource>();
		Texture2D tTexture = Resources.Load ("Personalizzazione/Logo", typeof(Texture2D)) as Texture2D;
		Logo.GetComponent<UITexture> ().mainTexture = tTexture;
		// The logo is drawn at a fixed 392x330, whatever size the loaded texture has.
		Logo.GetComponent<UITexture> ().width=392;
		Logo.GetComponent<UITexture> ().height=330;
		NGUITools.SetActive(PrisaFen,false);
		NGUITools.SetActive(Presenta,false);
		NGUITools.SetActive(Logo,false);
		StartCoroutine ("ShowPresenta");
	}
	/// <summary>
	/// The reveal takes PrisaFen, then Presenta after 0.6s, then Logo after 0.7s more, and holds at
	/// least 3s, so at least 4.3s in all.
	/// </summary>
	IEnumerator ShowPresenta()
	{
		StartCoroutine ("Suona");
		NGUITools.SetActive(PrisaFen,true);
		yield return new WaitForSeconds(0.6f);
		NGUITools.SetActive(Presenta,true);
		yield return new WaitForSeconds(0.7f);
		NGUITools.SetActive(Logo,true);
		yield return new WaitForSeconds(3f);
		// Polls once per frame, so the splash can stay up beyond 4.3s for as long as the update
		// runs.
		while (GlobalGen.instance.InAggiornamentoDB)
		{
			yield return null;
		}
		if(GlobalGen.instance.MessaggioBlocco!=string.Empty)
		{
			Presenta.GetComponent<UILabel>().text = GlobalGen.instance.MessaggioBlocco;
		}
		else
		{
			Application.LoadLevel ("Main");
		}
	}
	IEnumerator Suona()
	{
		yield return new WaitForSeconds (0.2f);
		// With no saved setting the default of 1 applies, so sound is on.
		if (PlayerPrefs.GetInt("SuonoON",1) == 1) {
			Asource.clip = AClip;
			Asource.Play();
		}
	}
	public void Esci()
	{
		// A tap does nothing while an update runs or while a blocking message is set, so it can
		// never pass the message shown by ShowPresenta.
		if(GlobalGen.instance.MessaggioBlocco==string.Empty && GlobalGen.instance.InAggiornamentoDB==false)
		{
			Application.LoadLevel ("Main");
		}
	}
}
