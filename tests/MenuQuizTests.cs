/*
 * Checks the quiz menu: per-topic wrong-answer percentages and colours computed from stored
 * sheets, the most-wrong and still-to-do suggestions, the activation lock on every quiz start, the
 * back key, and the quiz scene's thirty-minute countdown.
 */
using System.Linq;
using TalroDor.Ads;
using UnityEngine;
using Xunit;

public class MenuQuizTests : Scena
{
	static UILabel Score(string topic) { return Obj(topic).transform.GetChild(1).GetComponent<UILabel>(); }

	static bool Green(UILabel l) { return l.color.g > 0.7f; }

	[Fact]
	public void ScoresColoursAndTopicsToRevise()
	{
		// Pairs per topic: 10/10 is 0%, 10/5 is 50%, 4/3 is 25%, 10/9 is 10%, 7/4 leaves 3 of 7
		// wrong and shows as 43%, and 4/2 is 50%. Topic 7 has no pair.
		Sheet(0, 10, 10, 10, 5, 4, 3, 10, 9, 7, 4, 4, 2);
		Play();
		Do("Quiz");
		Assert.Equal(new[] { "0%", "50%", "25%", "10%", "43%", "50%", "" }, new[] { "1", "2", "3", "4", "5", "6", "7" }.Select(t => Score(t).text));
		// Only the low scores, 0% and 10%, are green.
		Assert.Equal(new[] { true, false, false, true, false }, new[] { "1", "2", "3", "4", "5" }.Select(t => Green(Score(t))));
		Assert.False(Obj("7").transform.GetChild(2).gameObject.activeSelf);
		// Topics 2 and 6 tie at 50% and fill the first and second slot in topic order.
		Assert.Equal(("Segnali di pericolo", "50%", "Segnaletica orizzontale e segni sugli ostacoli", "50%"), (Label("TestoGruppoSba"), Label("PercentualeGruppoSba"), Label("TestoGruppoSba2"), Label("PercentualeGruppoSba2")));
		var topics = Db().Table<ARGOMENTI>().ToList();
		Assert.InRange(topics.First(a => a.testo == Label("TestoGruppoSvo"))._id, 7, 15);
		Assert.InRange(topics.First(a => a.testo == Label("TestoGruppoSvo2"))._id, 16, 25);
	}

	[Fact]
	public void WithoutSheetsTheScoresAreBlank()
	{
		Play("MenuQuiz");
		Assert.Equal(("", "", ""), (Score("1").text, Label("TestoGruppoSba"), Label("PercentualeGruppoSba2")));
		Assert.Equal("wood-pattern", Obj("sfondo2").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void EveryQuizStartMeetsTheActivationLock()
	{
		Play();
		Do("Quiz");
		Do("PerArgomento");
		foreach (string start in new[] { "SimulazioneEsame", "ArgomentoPiuSbagliato", "ArgomentoPiuSbagliato2", "ArgomentoDaSvolgere", "ArgomentoDaSvolgere2", "EsamePerArgomento 7" })
		{
			// Dismisses the previous lock message; the 30 frames let it finish closing before the
			// next start.
			Do("MessaggioOk", 30);
			Do(start, 2);
			Assert.Equal(("MenuQuiz", true, false), (Engine.activeScene, Shown("MessageBox"), Shown("Clessidra")));
			Assert.Equal("Per Attivare questa Funzione è necessario connettersi all'Autoscuola almeno una Volta", Label("MessageBoxText"));
		}
	}

	[Fact]
	public void TopicWindowAndBack()
	{
		Play();
		Do("Quiz");
		Do("PerArgomento");
		Assert.True(Shown("WindowPerArgomento"));
		Do("key Escape 30", 30);
		Assert.Equal(("MenuQuiz", false), (Engine.activeScene, Shown("WindowPerArgomento")));
		AdsManager.instance.ShowBanner();
		Do("key Escape", 2);
		Assert.Equal(("Main", false), (Engine.activeScene, AdsManager.instance.bannerShown));
	}

	[Fact]
	public void QuizSceneCountsDownThirtyMinutes()
	{
		Play("Quiz");
		Assert.Equal("wood-pattern", Obj("sfondo3").GetComponent<UISprite>().spriteName);
		Run(1.5);
		// Remaining seconds round up: 1.5 s in leaves 1798.5, shown as 29:59; at 60.5 s, 1739.5
		// remain and show as 29:00.
		Assert.Equal("29:59", Obj("LblTimer").GetComponent<UILabel>().text);
		Run(59);
		Assert.Equal("29:00", Obj("LblTimer").GetComponent<UILabel>().text);
		Run(1);
		Assert.Equal("28:59", Obj("LblTimer").GetComponent<UILabel>().text);
		Assert.False(Global.instance.TempoScaduto);
		Run(1740);
		// At 1801.5 s the clock rests at 00:00, the time is marked as up and the timer is
		// disabled.
		Assert.Equal(("00:00", true, false), (Obj("LblTimer").GetComponent<UILabel>().text, Global.instance.TempoScaduto, Timer.Enable));
	}
}
