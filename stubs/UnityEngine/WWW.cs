// Stand-in for Unity's UnityEngine.WWW (Unity is not rebuilt here): real HTTP, but only to hosts mapped by MEGATROID_HOSTS.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };

		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		volatile bool mDone;
		string mError;
		byte[] mBytes = new byte[0];
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();

		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public string text { get { return mDone ? new UTF8Encoding(false).GetString(mBytes).TrimStart('\uFEFF') : ""; } }
		public Dictionary<string, string> responseHeaders { get { return mDone ? mHeaders : new Dictionary<string, string>(); } }

		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }

		public WWW(string url)
		{
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u) || MapUrl(u) == null) { mError = "host not reachable here"; mDone = true; return; }
			Task.Run(() => Fetch(u));
		}

		// MEGATROID_HOSTS="news.example=127.0.0.1:8123,other.host=127.0.0.1:8124": only these hosts are contacted, on this machine.
		static Uri MapUrl(Uri u)
		{
			if (u.Scheme != "http" && u.Scheme != "https") return null;
			string map = Environment.GetEnvironmentVariable("MEGATROID_HOSTS") ?? "";
			foreach (string pair in map.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq <= 0 || !string.Equals(pair.Substring(0, eq).Trim(), u.Host, StringComparison.OrdinalIgnoreCase)) continue;
				string to = pair.Substring(eq + 1).Trim();
				return new Uri((to.Contains("://") ? to.TrimEnd('/') : "http://" + to) + u.PathAndQuery);
			}
			return null;
		}

		// Redirects are followed by hand, so that they too reach mapped hosts only.
		async Task Fetch(Uri u)
		{
			try
			{
				HttpResponseMessage r = await sClient.GetAsync(MapUrl(u), mCancel.Token);
				for (int hops = 0; (int)r.StatusCode / 100 == 3 && r.Headers.Location != null && hops < 10; hops++)
				{
					u = new Uri(u, r.Headers.Location);
					r.Dispose();
					if (MapUrl(u) == null) { mError = "host not reachable here"; mDone = true; return; }
					r = await sClient.GetAsync(MapUrl(u), mCancel.Token);
				}
				using (r)
				{
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/" + r.Version + " " + (int)r.StatusCode + " " + r.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> kv in r.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> kv in r.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					mBytes = await r.Content.ReadAsByteArrayAsync(mCancel.Token);
					mHeaders = h;
					if (!r.IsSuccessStatusCode) mError = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (OperationCanceledException) when (mCancel.IsCancellationRequested) { return; }
			catch (Exception e) { mError = e.InnerException != null ? e.InnerException.Message : e.Message; }
			mDone = true;
		}

		// An image's size is read from its PNG or JPEG header; data that is no image gives Unity's 8x8 placeholder.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			int w = 8, h = 8;
			byte[] b = mDone ? mBytes : new byte[0];
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
			}
			else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				for (int i = 2; i + 9 < b.Length && b[i] == 0xFF; i += 2 + (b[i + 2] << 8 | b[i + 3]))
				{
					if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3) { h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8]; break; }
				}
			}
			// Only the texture's size is set, and no pixels are decoded, unlike Unity, which loads
			// the image data into the texture.
			tex.Resize(w, h);
		}

		public void Dispose() { mCancel.Cancel(); }
	}
}
