using SQLite;

/// <summary>
/// The 25 topics of the quiz and of the manual.
/// </summary>
public class ARGOMENTI
{
	[PrimaryKey, AutoIncrement]
	public int _id { get; set; }
	public string testo { get; set; }
	public string testo_breve { get; set; }
	public string img { get; set; }
	public int completamento { get; set; }
	public int percentuale { get; set; }
}

/// <summary>
/// One quiz sheet: questions and right answers per topic, and whether it has been sent to the school.
/// </summary>
public class STATISTICHE
{
	[PrimaryKey, AutoIncrement]
	public int _id { get; set; }
	public string DATA { get; set; }
	public int INVIATO { get; set; }
	public int domande01 { get; set; } public int esatte01 { get; set; }
	public int domande02 { get; set; } public int esatte02 { get; set; }
	public int domande03 { get; set; } public int esatte03 { get; set; }
	public int domande04 { get; set; } public int esatte04 { get; set; }
	public int domande05 { get; set; } public int esatte05 { get; set; }
	public int domande06 { get; set; } public int esatte06 { get; set; }
	public int domande07 { get; set; } public int esatte07 { get; set; }
	public int domande08 { get; set; } public int esatte08 { get; set; }
	public int domande09 { get; set; } public int esatte09 { get; set; }
	public int domande10 { get; set; } public int esatte10 { get; set; }
	public int domande11 { get; set; } public int esatte11 { get; set; }
	public int domande12 { get; set; } public int esatte12 { get; set; }
	public int domande13 { get; set; } public int esatte13 { get; set; }
	public int domande14 { get; set; } public int esatte14 { get; set; }
	public int domande15 { get; set; } public int esatte15 { get; set; }
	public int domande16 { get; set; } public int esatte16 { get; set; }
	public int domande17 { get; set; } public int esatte17 { get; set; }
	public int domande18 { get; set; } public int esatte18 { get; set; }
	public int domande19 { get; set; } public int esatte19 { get; set; }
	public int domande20 { get; set; } public int esatte20 { get; set; }
	public int domande21 { get; set; } public int esatte21 { get; set; }
	public int domande22 { get; set; } public int esatte22 { get; set; }
	public int domande23 { get; set; } public int esatte23 { get; set; }
	public int domande24 { get; set; } public int esatte24 { get; set; }
	public int domande25 { get; set; } public int esatte25 { get; set; }
}

/// <summary>
/// A chapter of the manual; the table also holds the topic it belongs to (ID_ARGOMENTO).
/// </summary>
public class MANUALE_CAPITOLI
{
	[PrimaryKey]
	public int _id { get; set; }
	public string capitoli { get; set; }
}

/// <summary>
/// An entry of the manual, with up to five figure numbers; the table also holds its chapter (ID_CAPITOLO).
/// </summary>
public class MANUALE_ARGOMENTO
{
	[PrimaryKey]
	public int _id { get; set; }
	public int id_argomento { get; set; }
	public string argomento { get; set; }
	public string descrizione { get; set; }
	public string sn1 { get; set; }
	public string sn2 { get; set; }
	public string sn3 { get; set; }
	public string sn4 { get; set; }
	public string sn5 { get; set; }
}
