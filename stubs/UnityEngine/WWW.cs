// Stand-in for Unity's UnityEngine WWW: a real HTTP GET through HttpClient (which honours http_proxy).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWW : IWait {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		volatile bool done;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return done; } }

		public string text {
			get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
		}

		// A new texture on each read, as Unity gives.
		public Texture2D texture {
			get {
				Texture2D tex = new Texture2D(2, 2);
				// The pixels stay blank, since LoadImage here reads only a PNG's size; Unity
				// decodes the image.
				if (bytes != null) tex.LoadImage(bytes);
				return tex;
			}
		}

		bool IWait.keepWaiting { get { return !done; } }

		public WWW(string url) {
			this.url = url;
			Task.Run(() => fetch());
		}

		async Task fetch() {
			try {
				using (HttpResponseMessage response = await client.GetAsync(url)) {
					bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}
	}
}
