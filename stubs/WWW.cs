// Stand-in for the engine's WWW: a real HTTP GET (HttpClient) started on a task by the constructor. HTTP_PROXY /
// HTTPS_PROXY are read at each request, so a run can point the name the code uses at a server on this machine.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		// Requests in flight: while there are any, the host lets frames take their real time.
		public static int Pending;
		volatile bool done;
		string _error, _text = "";

		public bool isDone { get { return done; } }
		public string error { get { return done ? _error : null; } }
		public string text { get { return done ? _text : ""; } }

		public WWW(string url)
		{
			Engine.Emit("www", "url", url);
			System.Threading.Interlocked.Increment(ref Pending);
			string proxy = Environment.GetEnvironmentVariable(url.StartsWith("https:") ? "HTTPS_PROXY" : "HTTP_PROXY");
			var handler = new HttpClientHandler();
			if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
			Task.Run(async () =>
			{
				try
				{
					using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
					using (var r = await client.GetAsync(url))
					{
						_text = await r.Content.ReadAsStringAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { _error = e.Message; }
				done = true;
				System.Threading.Interlocked.Decrement(ref Pending);
			});
		}

		public void Dispose() { }
	}
}
