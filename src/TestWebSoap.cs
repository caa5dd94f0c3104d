/*
 * On Start, runs a coroutine that posts a form with two fields to a web endpoint, waits for the
 * reply and logs its body. A static helper converts an untyped Hashtable into a typed Dictionary.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class TestWebSoap : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(test());
	}

	/// <summary>
	/// Each entry's key and value are cast to K and V; an entry of another type throws
	/// InvalidCastException. Keys are already distinct in a Hashtable, so ToDictionary meets no
	/// duplicates.
	/// </summary>
	public static Dictionary<K, V> HashtableToDictionary<K, V>(Hashtable table)
    {
        return table.Cast<DictionaryEntry>()
                    .ToDictionary(kvp => (K)kvp.Key, kvp => (V)kvp.Value);
    }

	public IEnumerator test()
	{
		print ("inizio");
		string envelope ="<? xml version = " + '"'+  "1.0" +'"'+ " encoding = "+'"'+ "UTF -8" + '"' + " ?>\r\n< soapenv : Envelope xmlns:\r\nsoapenv = "+'"'+ "http://schemas.xmlsoap.org/soap/envelope/"+'"'+"\r\nxmlns: xsd = "+'"'+ "http://www.w3.org/2001/XMLSchema" + '"' +" xmlns:\r\nxsi = "+ '"' + "http://www.w3.org/2001/XMLSchema-instance"+'"'+" >\r\n< soapenv:Header >\r\n< wsse:Security\r\nxmlns:wsse = "+ '"' + "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd" + '"' + "\r\nsoapenv: mustUnderstand = " +'"' + "0"+ '"' + " soapenv:\r\nactor = " + '"'+ "http://schemas.xmlsoap.org/soap/actor/next"+ '"' + " >\r\n< wsse:UsernameToken\r\nxmlns:wsu = " + '"' +  "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd" + '"' + "\r\nwsu:\r\nId = "+ '"'+ "XWSSGID -1253605895203984534550"+ '"' + " >\r\n< wsse:Username >[!req_username!]</ wsse:Username >\r\n< wsse:Password Type = " +  '"'+"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText"+'"' + " >[!req_password!]</ wsse:Password >\r\n</ wsse:UsernameToken >\r\n</ wsse:Security >\r\n</ soapenv:Header >\r\n< soapenv:Body >\r\n"
			+ "< GetListComuniSecureRequest xmlns = "+'"'+"http://www.dtt.it/xsd/Anagrafiche"+'"'+" >\r\n< flagRicerca >[!req_flag_ricerca!] </ flagRicerca >\r\n< codiceProvincia >[!req_cod_provincia!] </ codiceProvincia >\r\n</ GetListComuniSecureRequest >\r\n"
			+ "</ soapenv:Body >\r\n</ soapenv:Envelope >\r\n";
			
			
		envelope = envelope.Replace("[!req_username!]","utente.demo");
		envelope = envelope.Replace("[!req_password!]","PASSWORD_PLACEHOLDER");
		
		Hashtable headers = new Hashtable();
		headers["Content-Type"] = "text/xml;";
		

		
		// Passing a WWWForm to the WWW constructor turns the request into a POST carrying these
		// fields as form data.
		var form = new WWWForm();
        form.AddField( "email_da_passare", "utente.demo@example.com" );
		form.AddField( "data", " 2015/11/16 09:50:25" );


		var download = new WWW("http://www.app-vendor.example/TuaAppScuolaGuida/AreaRiservata/invio-dati-tua-app-scuola-guida532.php", form);

		// Yielding the WWW object pauses the coroutine until the request has finished, so the
		// reads below see the completed response.
		yield return download;
      
        // data returns the response body decoded as text.
        Debug.Log(download.data);
		Debug.Log ("fine");
	}
}
