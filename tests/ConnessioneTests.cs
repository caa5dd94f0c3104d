/*
 * Drives the first-connection and settings windows against the local server through the Scena
 * helpers. It checks the refusal message picked for each server code, the flags left unset after a
 * refusal, and the upload of quiz sheets not yet sent.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConnessioneTests : Scena
{
	/// <summary>
	/// Fills the three connection fields; without them TestConnessione stops at the empty-fields
	/// message.
	/// </summary>
	void Credentials()
	{
		Do("type LoginCAS CAS123");
		Do("type LoginEmail allievo@example.com");
		Do("type LoginPassword segreta");
	}

	[Fact]
	public void ConnectionTestAsksForTheFieldsThenShowsTheSchoolsRefusal()
	{
		Play();
		Do("PrimaConnessione");
		Assert.StartsWith("Per Attivare La Gestione Quiz", Label("MessageBoxText"));
		Do("MessaggioOk");
		Assert.True(Shown("MessageSetup"));
		Do("TestConnessione");
		Assert.Equal("Inserire i dati nelle caselle", Label("MessageBoxText"));
		Do("MSGAggiornaDatabaseRemoto");
		Do("MessaggioOk");
		Assert.Equal("Inserire i dati di Connessione nelle Impostazioni", Label("MessageBoxText"));
		Credentials();
		Do("OggettoSuonoOn");
		Do("SalvaImpostazioneAudio");
		// Two frames give the server's answer time to reach the label; the refusal code is the one
		// the Scena constructor sets.
		Do("TestConnessione", 2);
		Assert.Equal("Codice Utente Allievo o Codice Autoscuola Errata", Label("MessageBoxText"));
		Assert.EndsWith("[sound] SuonoErrore, volume 0.8\n", Out);
		Assert.Equal((false, 0, true), (GlobalGen.instance.AppAttivata, PlayerPrefs.GetInt("AAA"), Shown("PannelButtonPrimaConn")));
	}

	[Fact]
	public void EachRefusalCodeHasItsMessage()
	{
		Play();
		Credentials();
		Server.rifiuto = "myE4";
		Do("TestConnessione", 2);
		Assert.Equal("Password Errata", Label("MessageBoxText"));
		Do("OggettoVerAula");
		Server.rifiuto = "myE1";
		// With the classroom toggle on, the same myE1 code yields the driving-school username
		// wording instead of the student-code one.
		Do("TestConnessione", 2);
		Assert.Equal("Username dell'Autoscuola o Codice Autoscuola Errata", Label("MessageBoxText"));
		Server.rifiuto = "myE5";
		Do("TestConnessione", 2);
		Assert.StartsWith("Questa Autoscuola non ha la Funziona Aula Attiva", Label("MessageBoxText"));
		Assert.False(GlobalGen.instance.VersioneAula);
	}

	[Fact]
	public void UnsentSheetsArePostedAndMarkedSent()
	{
		Sheet(0, 10, 8, 4, 1);
		Sheet(1, 5, 5);
		// The middle sheet is already sent and is skipped, so two posts are expected; the last
		// sheet's topic 1 is 0 of 0.
		Sheet(0, 0, 0, 6, 6);
		Play();
		GlobalGen.instance.LoginRemota = "allievo@example.com";
		Obj("ScriptPrincipali").GetComponent<Global>().AggiornaDatabaseRemoto();
		Run(0.1);
		string[] sent = File.ReadAllLines(Path.Combine(serverData, "ricevute.txt"));
		Assert.Equal(2, sent.Length);
		Assert.StartsWith("email_da_passare=allievo@example.com&data=2026/12/01 10:00:00&domande01=10&esatte01=8&domande02=4&esatte02=1&domande03=0", sent[0]);
		Assert.Contains("&domande02=6&esatte02=6&", sent[1]);
		Assert.Equal(0, Db().ExecuteScalar<int>("SELECT count(*) FROM STATISTICHE WHERE INVIATO = ?", 0));
	}
}
