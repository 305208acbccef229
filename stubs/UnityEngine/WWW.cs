// Stand-in for UnityEngine.WWW (Unity engine): a real HTTP GET. The setting POSTMAN_PROMO_SERVER (host:port,
// e.g. 127.0.0.1:8080) points the promotion server's name promo-server.example:8080 at a server on this machine
// (the stand-in server speaks plain HTTP, so an https request to that name reaches it as http, never leaving the machine);
// without it, or for any address off this machine, the call fails at once as offline. The call is made when the
// WWW is created and waited for (a few seconds at most), so the game sees it done on its first check. No proxy is
// used and no redirect is followed (either could lead off this machine). Each request prints a `www:` line: the
// URL as the game asked it and what came of it.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class WWW : IDisposable, IWaitable
	{
		const string PromoServer = "promo-server.example:8080";
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false })
		{
			Timeout = TimeSpan.FromSeconds(5)
		};

		readonly string requested;
		byte[] body;
		string failure;

		public WWW(string url)
		{
			requested = url;
			Fetch(url);
			Engine.Print("www", "GET " + url + " -> " + (failure ?? "200 OK (" + bytes.Length + " bytes)"));
		}

		void Fetch(string url)
		{
			string server = Environment.GetEnvironmentVariable("POSTMAN_PROMO_SERVER");
			if (!string.IsNullOrEmpty(server)) url = url.Replace("https://" + PromoServer, "http://" + PromoServer).Replace(PromoServer, server);
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
			{
				failure = "Could not resolve host: " + (uri == null ? url : uri.Host) + " (offline)";
				return;
			}
			try
			{
				HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
				body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
			}
		}

		public string url { get { return requested; } }
		public bool isDone { get { return true; } }
		bool IWaitable.Done { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return failure; } }
		public byte[] bytes { get { return body ?? new byte[0]; } }
		public string text { get { return body == null ? "" : System.Text.Encoding.UTF8.GetString(body); } }

		public Texture2D texture
		{
			get
			{
				// Unity decodes the downloaded image; this texture gets only a PNG's size, and any
				// other body leaves it 2 by 2.
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose()
		{
		}
	}
}
