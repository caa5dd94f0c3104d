using System.IO;
using SQLite;
using UnityEngine;

/// <summary>
/// The app's database: the copy in the persistent folder, where an update writes a newer one. On first use it is
/// copied there from the one the app ships in StreamingAssets.
/// </summary>
public class Basedati
{
	public SQLiteConnection con;

	public Basedati(string name)
	{
		string percorso = string.Format("{0}/{1}", Application.persistentDataPath, name);
		if (!File.Exists(percorso))
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.Copy(string.Format("{0}/{1}", Application.streamingAssetsPath, name), percorso);
		}
		con = new SQLiteConnection(percorso, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
	}
}
