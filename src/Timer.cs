/*
 * Counts down from 30:00, starting one second after Start, and writes mm:ss to an NGUI label about
 * once per second of scaled time. Reaching 00:00 turns it off and sets the global timeout flag.
 * Enable is static, so every Timer instance shares it.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour {

    public static bool Enable = false;

    public UILabel LblTimer;

    private float seconds = 0;

    private float miliseconds = 0;

    private float minutes = 30;
	// Use this for initialization
	void Awake () 
    {
        // Resets timeScale to 1, because a scale of 0 left by an earlier pause would keep
        // deltaTime at zero and freeze the countdown.
        Time.timeScale = 1;
    }

    void Start()
    {
        StartCoroutine( startTimer() );


    }

    IEnumerator startTimer()
    {
        yield return new WaitForSeconds(1);
        Enable = true;

    }

    public void Stop()
    {
        Enable = false;
    }
	// Update is called once per frame
	
	void Update ()
    {
        if(Enable)
        {
            // miliseconds drops by 100 per second, so this branch runs about once a second;
            // starting at 30:00 with seconds 0, the first pass shows 29:59.
            if(miliseconds <= 0)
            {
                if(seconds <= 0)
                {
                    minutes -= 1;
                    seconds = 59;
                } 
                else if(seconds >= 0)
                {
                    seconds -= 1;

                    if(seconds == 0 && minutes == 0)
                    {
                        miliseconds = 0;
                        TimeZero();
                    }
                }
                miliseconds = 100;
            }

            miliseconds -= Time.deltaTime * 100;
            LblTimer.text = minutes.ToString("00") + ":" + seconds.ToString("00") ;
        }
	}


    void TimeZero()
    {
        Enable = false;
        print("tempo Scaduto");
        Global.instance.TempoScaduto = true;
    }
}
