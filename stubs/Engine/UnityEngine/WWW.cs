// Stands in for Unity's WWW (a GET over HttpClient, finished on the main thread) and AssetBundle.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				byte[] data = null;
				string err = null;
				try
				{
					using (HttpResponseMessage r = await http.GetAsync(url))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e.Message; }
				Engine.Post(() => { bytes = data ?? new byte[0]; error = err; isDone = true; });
			});
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get; private set; }

		public string error { get; private set; }

		public byte[] bytes { get; private set; }

		public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }

		public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle() : null; } }

		internal override bool KeepWaiting { get { return !isDone; } }

		public void Dispose() { }
	}

	// A downloaded bundle's content is art that is not shipped: it holds no assets.
	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { isDone = true }; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; }
	}
}
