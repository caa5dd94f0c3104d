/*
 * Tests plain data classes without the engine: ItemContainer reading the update list from text and
 * from a file, and the sort orders of TotaliStatistiche and DomandeQuiz.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class ClassiTests
{
	/// <summary>
	/// The second Item has no child elements, so its fields keep their defaults, with PathDb null.
	/// </summary>
	const string lista = "<?xml version=\"1.0\"?><ItemCollection><Items><Item name=\"CAS1\"><VersioneDb>7</VersioneDb><PathDb>http://x/db</PathDb>"
		+ "<MessaggioBlocco>fermo</MessaggioBlocco><AdMobAttivo>false</AdMobAttivo><QuizFreqPub_IOS>6</QuizFreqPub_IOS><TipoPub_AND>2</TipoPub_AND></Item>"
		+ "<Item name=\"CAS2\" /></Items></ItemCollection>";

	[Fact]
	public void ItemContainerReadsTheUpdateList()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, lista);
		foreach (ItemContainer c in new[] { ItemContainer.LoadFromText(lista), ItemContainer.Load(file) })
		{
			Assert.Equal(2, c.items.Count);
			Item i = c.items[0];
			Assert.Equal(("CAS1", 7, "http://x/db", "fermo", false, 6, 2), (i.Name, i.VersioneDb, i.PathDb, i.MessaggioBlocco, i.AdMobAttivo, i.QuizFreqPub_IOS, i.TipoPub_AND));
			Assert.Null(c.items[1].PathDb);
		}
	}

	[Fact]
	public void ItemContainerFailsOnAMissingFileOrMalformedXml()
	{
		Assert.Throws<FileNotFoundException>(() => ItemContainer.Load(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
		// Elements left unclosed make the text malformed.
		Assert.Throws<InvalidOperationException>(() => ItemContainer.LoadFromText("<ItemCollection><Items>"));
	}

	[Fact]
	public void StatisticsSortByRatioWithNaNFirstAndQuestionsByOrder()
	{
		var stat = new List<TotaliStatistiche> { new TotaliStatistiche(0.5f, 4, 1), new TotaliStatistiche(float.NaN, 0, 2), new TotaliStatistiche(0.25f, 8, 3) };
		stat.Sort();
		// Ratios 0.5, NaN and 0.25 with ids 1, 2 and 3 sort to 2, 3, 1: NaN first, then 0.25
		// before 0.5.
		Assert.Equal(new[] { 2, 3, 1 }, stat.ConvertAll(s => s.idargomento));
		// Any instance ranks above null.
		Assert.Equal(1, stat[0].CompareTo(null));
		var domande = new List<DomandeQuiz> { new DomandeQuiz(3, 30, 1, "", "", "", "", "", "", 0), new DomandeQuiz(1, 10, 1, "", "", "", "", "", "", 0) };
		domande.Sort();
		// The question with _id 10 comes before the one with _id 30.
		Assert.Equal(new[] { 10, 30 }, domande.ConvertAll(d => d._id));
		Assert.Equal(1, domande[0].CompareTo(null));
	}
}
