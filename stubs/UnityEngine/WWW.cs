// Stand-in for Unity's WWW and WWWForm: a real HTTP request through .NET's client, which honours the http_proxy
// setting. The engine lets each frame start only once the requests sent before it have been answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> running = new List<Task>();
		readonly Task request;

		readonly string url;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			bytes = new byte[0];
			request = Fetch(form);
			lock (running) running.Add(request);
		}

		public bool isDone { get { return request.IsCompleted; } }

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
				using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					long length = response.Content.Headers.ContentLength ?? 0;
					MemoryStream body = new MemoryStream();
					Stream stream = await response.Content.ReadAsStreamAsync();
					byte[] buffer = new byte[8192];
					int read;
					while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
					{
						body.Write(buffer, 0, read);
						if (length > 0) progress = (float)body.Length / length;
					}
					bytes = body.ToArray();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			progress = 1f;
		}

		internal static void WaitAll()
		{
			Task[] sent;
			lock (running)
			{
				sent = running.ToArray();
				running.Clear();
			}
			Task.WaitAll(sent);
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
