using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Xsl;
using System.IO;

/// <summary>
/// One entry of the server's XML list: the name attribute plus the database version, download path,
/// block message and advertising settings.
/// </summary>
public class Item  
{ 
	/// <summary> 
	/// Codice Autoscuola 
	/// </summary> 
	[XmlAttribute("name")] 
	public string Name; 

	/// <summary> 
	/// Versione Database
	/// </summary> 
	[XmlElement("VersioneDb")] 
	public int VersioneDb; 
	
	/// <summary> 
	/// Indirizzo DOWNLOAD DB
	/// </summary> 
	[XmlElement("PathDb")] 
	public string PathDb; 
	
	/// <summary>
	/// Messaggio di blocco da server
	/// </summary>
	[XmlElement("MessaggioBlocco")] 
	public string MessaggioBlocco;

	/// <summary>
	/// Attiva o meno AdMob
	/// </summary>
	[XmlElement("AdMobAttivo")]
	public bool AdMobAttivo;
	
	/// <summary>
	/// Frequenza Pubblicita da scheda manuale IOS
	/// </summary>
	[XmlElement("ManualeFreqPub_IOS")]
	public int ManualeFreqPub_IOS;
	
	/// <summary>
	/// Frequenza Pubblicita da scheda quiz IOS
	/// </summary>
	[XmlElement("QuizFreqPub_IOS")]
	public int QuizFreqPub_IOS;
	
	/// <summary>
	/// Tipo di pubblicità da usare IOS
	/// </summary>
	[XmlElement("TipoPub_IOS")]
	public int TipoPub_IOS;
	
	/// <summary>
	/// Frequenza Pubblicita da scheda manuale Android
	/// </summary>
	[XmlElement("ManualeFreqPub_AND")]
	public int ManualeFreqPub_AND;
	
	/// <summary>
	/// Frequenza Pubblicita da scheda quiz Android
	/// </summary>
	[XmlElement("QuizFreqPub_AND")]
	public int QuizFreqPub_AND;
	
	/// <summary>
	/// Tipo di pubblicità da usare Android
	/// </summary>
	[XmlElement("TipoPub_AND")]
	public int TipoPub_AND;

}

/// <summary>
/// Root element ItemCollection containing an Items element with one Item child per entry.
/// </summary>
[XmlRoot("ItemCollection")] 
public class ItemContainer  
{ 
	[XmlArray("Items")] 
	[XmlArrayItem("Item")] 
	public List<Item> items = new List<Item>(); 
	
	/// <summary>
	/// FileMode.Open throws if the file does not exist; malformed XML makes Deserialize throw.
	/// </summary>
	public static ItemContainer Load(string path) 
	{ 
		var serializer = new XmlSerializer(typeof(ItemContainer)); 
		using(var stream = new FileStream(path, FileMode.Open)) 
		{ 
			// "as" yields null rather than throwing if the result is not an ItemContainer.
			ItemContainer container = serializer.Deserialize(stream) as ItemContainer; 
			stream.Close();
			return container; 
		} 
	} 
	
	/// <summary>
	/// Parses XML already held in memory; same rules as Load, without touching the file system.
	/// </summary>
	public static ItemContainer LoadFromText(string text) 
	{ 
		var serializer = new XmlSerializer(typeof(ItemContainer)); 
		return serializer.Deserialize(new StringReader(text)) as ItemContainer; 
	} 
}
