/*
 * Keeps one audio player alive across scene loads: the first instance to wake keeps itself in a
 * static field and survives loads, later copies destroy themselves, and Play plays clips when
 * sound is enabled.
 */
using UnityEngine;

public class MyUnitySingleton : MonoBehaviour
{
	
	static MyUnitySingleton instance = null;
	
	AudioSource audioSource;
	
	public static MyUnitySingleton Instance {
	    get {
	        return instance;
	    }
	}
	
	void Awake()
	{
		if (instance != null && instance != this )
		{
			Destroy(gameObject);
			return; // Exit Awake, nothing must be done here
	     }
	     else
	     {
	     	instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		
		audioSource = GetComponent("AudioSource") as AudioSource;
	}

	// Use this for initialization
	public void Start () {
		}
	

	public void Play(AudioClip suono)
	{
		// SE Attivo
		
		if (GlobalGen.instance.SuonoON)
		{
			audioSource.Stop();
			// Plays at the global volume setting.
			audioSource.PlayOneShot(suono, GlobalGen.instance.Volume);
		}
	}
}
