// Stand-in for Unity's WWW and WWWForm: a real HTTP request through .NET's client, which honours the http_proxy
// setting. The engine lets each frame start only once the requests sent before it have been answered, and only then
// shows their results, so a request's state never changes while a script runs.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> running = new List<WWW>();
		readonly Task request;
		string fetchedError;
		byte[] fetchedBytes = new byte[0];

		readonly string url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			bytes = new byte[0];
			request = Fetch(form);
			lock (running) running.Add(this);
		}

		public bool isDone { get; private set; }

		public string error { get; private set; }

		public float progress { get; private set; }

		public byte[] bytes { get; private set; }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public string data { get { return text; } }

		async Task Fetch(WWWForm form)
		{
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) message.Content = new FormUrlEncodedContent(form.fields);
				using (HttpResponseMessage response = await client.SendAsync(message))
				{
					if (!response.IsSuccessStatusCode) fetchedError = (int)response.StatusCode + " " + response.ReasonPhrase;
					fetchedBytes = await response.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				fetchedError = e.Message;
			}
		}

		internal static void WaitAll()
		{
			WWW[] sent;
			lock (running)
			{
				sent = running.ToArray();
				running.Clear();
			}
			foreach (WWW www in sent)
			{
				www.request.Wait();
				www.error = www.fetchedError;
				www.bytes = www.fetchedBytes;
				www.progress = 1f;
				www.isDone = true;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
