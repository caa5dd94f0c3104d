using UnityEngine;
using System.Collections;

/// <summary>
/// The main scripts shared by the menu and the quiz: the time-out of the quiz, and the sending of the sheets not
/// yet sent to the school's page.
/// </summary>
public class Global : MonoBehaviour {

	public static Global instance;

	[HideInInspector]
	public bool TempoScaduto = false;

	void Awake () {
		instance = this;
	}

	public void AggiornaDatabaseRemoto()
	{
		StartCoroutine(aggiornaDatabaseRemoto());
	}

	IEnumerator aggiornaDatabaseRemoto()
	{
		Basedati bd = new Basedati("basedati.db");
		foreach (STATISTICHE scheda in bd.con.Query<STATISTICHE>("SELECT * FROM STATISTICHE WHERE INVIATO =?", 0))
		{
			var form = new WWWForm();
			form.AddField("email_da_passare", GlobalGen.instance.LoginRemota);
			form.AddField("data", scheda.DATA);
			foreach (var colonna in typeof(STATISTICHE).GetProperties())
			{
				if (colonna.Name.StartsWith("domande") || colonna.Name.StartsWith("esatte"))
					form.AddField(colonna.Name, colonna.GetValue(scheda).ToString());
			}
			WWW download = new WWW("http://www.app-vendor.example/TuaAppScuolaGuida/AreaRiservata/invio-dati-tua-app-scuola-guida532.php", form);
			yield return download;
			if (download.error == null && download.text.IndexOf("OK", 0) > 0)
			{
				scheda.INVIATO = 1;
				bd.con.Update(scheda);
			}
		}
	}
}
