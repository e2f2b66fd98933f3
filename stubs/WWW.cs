// Stand-in for the engine's WWW: a real HTTP GET (HttpClient, which honours HTTP_PROXY) started on a task by the constructor.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		volatile bool done;
		string _error, _text = "";

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? _error : null; } }
		public string text { get { return done ? _text : ""; } }

		public WWW(string url)
		{
			this.url = url;
			Engine.Emit("www", "url", url);
			Task.Run(async () =>
			{
				try
				{
					using (var r = await client.GetAsync(url))
					{
						_text = await r.Content.ReadAsStringAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { _error = e.Message; }
				done = true;
			});
		}

		public void Dispose() { }
	}
}
