// Stand-in for UnityEngine.WWW (Unity engine, not available on .NET): a real HTTP GET of the URL, done on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		byte[] body = new byte[0];
		string failure;
		volatile bool done;

		public WWW(string url)
		{
			Task.Run(() => Get(url));
		}

		void Get(string url)
		{
			try
			{
				using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
				using (MemoryStream buffer = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(buffer);
					body = buffer.ToArray();
					if (!response.IsSuccessStatusCode)
					{
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public string error { get { return done ? failure : null; } }

		public byte[] bytes { get { return done ? body : new byte[0]; } }

		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

		public override bool keepWaiting { get { return !done; } }
	}
}
