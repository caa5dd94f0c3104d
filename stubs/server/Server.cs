// Stand-in for the web servers the app names in its addresses: the update server, the school's sign-in and
// activation pages, the page that receives the quiz sheets, and the test page. It listens on 127.0.0.1; the app
// reaches it through the http_proxy setting, and it answers by path, whatever the host.
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class Server
{
	// A licence server always refuses; this is the refusal code the app reads after the leading text.
	public static string rifiuto = "myE1";

	// Arguments: the port (8642), and the data folder with UpgradeApp/ (./data).
	public static void Main(string[] args)
	{
		Start("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8642"), args.Length > 1 ? args[1] : "data").WaitForShutdown();
	}

	public static WebApplication Start(string url, string data)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		app.Urls.Add(url);
		// The update lists (UpgradeApp/<bundle identifier>.xml) and the databases they name; what is missing is a 404.
		app.MapGet("/UpgradeApp/{file}", (string file) =>
		{
			string path = Path.Combine(data, "UpgradeApp", Path.GetFileName(file));
			return File.Exists(path) ? Results.Bytes(File.ReadAllBytes(path), "application/octet-stream") : Results.NotFound();
		});
		app.MapPost("/{**page}", async (HttpRequest request, string page) =>
		{
			IFormCollection form = await request.ReadFormAsync();
			if (page.Contains("test-dati-"))
				return Results.Text("Accesso non consentito: " + rifiuto);
			if (page.Contains("invio-dati-"))
			{
				File.AppendAllText(Path.Combine(data, "ricevute.txt"), string.Join("&", form.Select(f => f.Key + "=" + f.Value)) + "\n");
				return Results.Text("Schede ricevute: OK");
			}
			if (page.EndsWith("TestVariable.php"))
				return Results.Text(string.Join("&", form.Select(f => f.Value.ToString())));
			return Results.NotFound();
		});
		app.Start();
		return app;
	}
}
