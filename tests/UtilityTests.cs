/*
 * Exercises the utility menu: its web links, the tutorial video list and its window, and the back
 * key with the banner. It also checks how the bundle identifier changes captions, links and which
 * items remain.
 */
using System.Linq;
using TalroDor.Ads;
using UnityEngine;
using Xunit;

public class UtilityTests : Scena
{
	static string Caption(string item) { return Obj(item).transform.GetChild(0).GetComponent<UILabel>().text; }

	[Fact]
	public void LinksTutorialsVideoListAndBack()
	{
		Play();
		Do("Utility", 2);
		Assert.True(AdsManager.instance.bannerShown);
		foreach (string link in new[] { "BolloAuto", "PassaggioProprieta", "Alcoltest", "PuntiPatente", "PreventivoAssicurazioni" }) Do(link);
		Assert.Contains(string.Join("\n", new[] { "BolloAuto", "PassaggioProprieta", "AlcolTest", "PuntiPatente", "PreventivoAssicurazioni" }
			.Select(p => "[url] http://www.app-links.example/TuaAppScuolaGuida/LinkUtility/" + p + ".php")), Out);
		// Item 20 stays hidden until the video list is opened.
		Assert.False(Shown("20"));
		Do("Video");
		Do("PulsantePremuto 3");
		Assert.Contains("[url] http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial3.php\n", Out);
		Transform video = Obj("GridVideo").transform;
		Assert.Equal(21, video.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		// Child 20 of the grid, the 21st, holds its page address in a nested label.
		Assert.Equal(("Come frenare in discesa", "http://www.app-links.example/TuaAppScuolaGuida/LinkTutorial/VTutorial20.php"), (Caption("20"), video.GetChild(20).GetChild(0).GetChild(0).GetComponent<UILabel>().text));
		// The video window hides the first window's button until it is closed.
		Assert.Equal((true, false), (Shown("MessageTrucchiVideo"), Shown("BottonePrimaWindow")));
		Do("TrucchiVideoEsci", 30);
		Assert.Equal((false, true), (Shown("MessageTrucchiVideo"), Shown("BottonePrimaWindow")));
		Do("key Escape", 2);
		Assert.Equal(("Main", false), (Engine.activeScene, AdsManager.instance.bannerShown));
	}

	[Fact]
	public void BundlesNamedByTheCodeRelabelRelinkOrRemoveItems()
	{
		// The bundle identifier comes from the player settings, so each run picks its variant
		// through Setup.
		Setup("bundleIdentifier=com.app.TuaAppScuolaGuidaBrimevia");
		Play("MenuUtility");
		Assert.Equal(("Auto Neopatentati", "Punti e Scadenza Patente", "ACI"), (Caption("CalcoloPassaggio"), Caption("AlcolTest"), Caption("PuntiPatente")));
		Do("PuntiPatente");
		Do("PreventivoAssicurazioni");
		Assert.Contains("[url] http://www.aci.it\n[url] mailto:preventivi@broker-assicurazioni.example?subject=Richiesta%20Preventivo%20Assicurazione&body=\n", Out);
		// Reset clears the first bundle's scene before the second setup.
		Engine.Reset();
		Setup("bundleIdentifier=com.app.TuaAppScuolaGuidaPatenteWeb");
		Play("MenuUtility");
		// This bundle leaves only four items, in this order.
		Assert.Equal(new[] { "AlcolTest", "ListaAuto", "PuntiPatente", "BolloAuto" }, Obj("Grid").transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("Alcol Test", Caption("AlcolTest"));
	}
}
