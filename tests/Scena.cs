using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using SQLite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the app in a new persistent folder, through the player's own settings and scenes, with the server
// stand-in (empty data folder) behind the proxy; what the engine prints is kept in Out.
public abstract class Scena : IDisposable
{
	protected static readonly string root = Root(), serverData = Directory.CreateTempSubdirectory().FullName;
	protected readonly string persistent = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	static Scena()
	{
		HttpClient.DefaultProxy = new WebProxy(Server.Start("http://127.0.0.1:0", serverData).Urls.First());
	}

	protected Scena()
	{
		Engine.Reset();
		Engine.throwErrors = true;
		Setup();
		Server.rifiuto = "myE1";
		Directory.Delete(serverData, true);
		Directory.CreateDirectory(Path.Combine(serverData, "UpgradeApp"));
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.throwErrors = false;
	}

	static string Root()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "player/settings.txt"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	protected void Setup(params string[] settings)
	{
		Player.Setup(Path.Combine(root, "player/settings.txt"), settings.Append("persistentDataPath=" + persistent));
	}

	protected string Out { get { return output.ToString(); } }

	protected static void Run(double seconds)
	{
		double end = Time.time + seconds;
		while (Time.time < end) Engine.Frame();
	}

	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 10000 && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	// The app from its splash to the main menu, then to the scene named.
	protected static void Play(string scene = "Main")
	{
		Engine.Load("Splash");
		Until(() => Engine.activeScene == "Main");
		if (scene != "Main") Engine.Load(scene);
		Engine.Frame();
	}

	// The splash's first frame: the update list has been asked for.
	protected static void Splash()
	{
		Engine.Load("Splash");
		Engine.Frame();
	}

	protected static void Do(string line, int frames = 1)
	{
		double wait = 0;
		Player.Command(line, ref wait);
		for (int i = 0; i < frames; i++) Engine.Frame();
	}

	protected static GameObject Obj(string name) { return Player.Find(name); }

	protected static string Label(string name) { return Obj(name).GetComponent<UILabel>().text; }

	protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }

	protected SQLiteConnection Db() { return new Basedati("basedati.db").con; }

	// A quiz sheet: questions and right answers for topics 1, 2, 3...
	protected void Sheet(int inviato, params int[] questionsAndRight)
	{
		STATISTICHE s = new STATISTICHE { DATA = "2026/12/01 10:00:00", INVIATO = inviato };
		for (int i = 0; i < questionsAndRight.Length; i += 2)
		{
			typeof(STATISTICHE).GetProperty(string.Format("domande{0:00}", i / 2 + 1)).SetValue(s, questionsAndRight[i]);
			typeof(STATISTICHE).GetProperty(string.Format("esatte{0:00}", i / 2 + 1)).SetValue(s, questionsAndRight[i + 1]);
		}
		Db().Insert(s);
	}

	// The update server's list for a file name, as Upgrade reads it.
	protected static void List(string file, int versioneDb, string pathDb, string blocco, bool adMob = true)
	{
		File.WriteAllText(Path.Combine(serverData, "UpgradeApp", file), "<ItemCollection><Items><Item name=\"x\"><VersioneDb>" + versioneDb + "</VersioneDb><PathDb>" + pathDb
			+ "</PathDb><MessaggioBlocco>" + blocco + "</MessaggioBlocco><AdMobAttivo>" + adMob.ToString().ToLower()
			+ "</AdMobAttivo><ManualeFreqPub_AND>3</ManualeFreqPub_AND><QuizFreqPub_AND>2</QuizFreqPub_AND><TipoPub_AND>2</TipoPub_AND></Item></Items></ItemCollection>");
	}
}
