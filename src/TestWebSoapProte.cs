using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class TestWebSoapProte : MonoBehaviour 
{


	// Use this for initialization
	void Start ()
    {
        StartCoroutine(test());
    }

    public static Dictionary<K, V> HashtableToDictionary<K, V>(Hashtable table)
    {
        // Every key and value is cast, so an entry of another type throws InvalidCastException.
        return table
          .Cast<DictionaryEntry>()
          .ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
    }

    public IEnumerator test()
    {

        print("inizio");
        WWWForm form = new WWWForm(); //here you create a new form connection
        form.AddField("testVariable", "hello"); //add your data
        WWW download = new WWW("http://test-server.example/test/TestVariable.php", form); //here we create a PHP file that is called and we upload our form
        // The coroutine resumes only after the request has finished, whether it succeeded or
        // failed.
        yield return download;
        Debug.Log(download.data);

        Debug.Log("fine");
    }
}
