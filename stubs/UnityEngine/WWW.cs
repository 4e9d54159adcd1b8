// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): real HTTP through one shared HttpClient on a background task,
// file:// read at once. With PHOTO_SERVER (or WWW.ServerBase) set, every http(s) URL's path+query goes to that base instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		public static string ServerBase = Environment.GetEnvironmentVariable("PHOTO_SERVER");
		public readonly string url;
		readonly Task task;
		byte[] data = new byte[0];
		string err;
		volatile bool done, sent;
		readonly int frame = Time.frameCount;
		long got, total;
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				var path = Uri.UnescapeDataString(url.Substring(7));
				if (File.Exists(path)) data = File.ReadAllBytes(path); else err = "Couldn't open file " + path;
				done = true;
				return;
			}
			task = Task.Run(() => Fetch(Target(url), postData, headers));
			lock (flying) { flying.RemoveAll(w => w.done); flying.Add(this); }
		}
		// For a host that steps frames faster than real time: waits (up to ms) for the requests still in flight.
		static readonly List<WWW> flying = new List<WWW>();
		public static void WaitInFlight(int ms)
		{
			WWW[] now;
			lock (flying) { flying.RemoveAll(w => w.done); now = flying.ToArray(); }
			foreach (var w in now) w.task.Wait(ms);
		}
		static string Target(string url)
		{
			if (string.IsNullOrEmpty(ServerBase) || !Uri.TryCreate(url, UriKind.Absolute, out var u) || !u.Scheme.StartsWith("http")) return url;
			return ServerBase.TrimEnd('/') + u.PathAndQuery;
		}
		async Task Fetch(string target, byte[] post, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (post != null) req.Content = new ByteArrayContent(post);
				if (headers != null)
					foreach (var h in headers)
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value); }
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using var resp = await http.SendAsync(req, HttpCompletionOption.ResponseHeadersRead);
				sent = true;
				total = resp.Content.Headers.ContentLength ?? 0;
				using var s = await resp.Content.ReadAsStreamAsync();
				var ms = new MemoryStream();
				var buf = new byte[16384];
				for (int n; (n = await s.ReadAsync(buf, 0, buf.Length)) > 0; got += n) ms.Write(buf, 0, n);
				data = ms.ToArray();
				if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
			done = true;
		}
		void Wait() { if (!done) task.Wait(); }

		// As in Unity, a request is seen done at the earliest in the frame after the one that made it.
		public bool isDone => done && Time.frameCount > frame;
		public override bool keepWaiting => !isDone;
		public float progress => isDone ? 1 : total > 0 ? Math.Min(0.99f, (float)got / total) : 0;
		public float uploadProgress => done || sent ? 1 : 0;
		public string error { get { Wait(); return err; } }
		public byte[] bytes { get { Wait(); return data; } }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		/// <summary>
		/// Data that is not an image gives a 4x4 white texture here, where Unity gives a small
		/// question-mark image. The texture is decoded once and reused, while each read of Unity's
		/// texture allocates a new Texture2D.
		/// </summary>
		public Texture2D texture => tex ??= Texture2D.Decode("", bytes) ?? Texture2D.Placeholder("");
		public void LoadImageIntoTexture(Texture2D t) { if (error != null) Debug.LogError("WWW: " + url + ": " + error); else if (!t.LoadImage(bytes)) Debug.LogError("WWW: data at " + url + " is not an image"); }
		public AssetBundle assetBundle => bundle ??= AssetBundle.FromBytes(bytes);
		/// <summary>
		/// The version is ignored and nothing is cached here, so each call downloads again, while
		/// Unity keeps the data in its cache under that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);
		/// <summary>
		/// This does nothing here, so the background request runs to its end, while Unity's Dispose
		/// stops the request and frees its resources.
		/// </summary>
		public void Dispose() { }
	}

	public partial class WWWForm
	{
		readonly List<(string name, byte[] value, string file, string mime)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----stand-in-" + Guid.NewGuid().ToString("N");
		bool Multipart => fields.Any(f => f.file != null);
		public void AddField(string name, string value) => fields.Add((name, Encoding.UTF8.GetBytes(value ?? ""), null, null));
		public void AddField(string name, int value) => AddField(name, value.ToString());
		public void AddBinaryData(string name, byte[] data, string fileName = null, string mime = null) => fields.Add((name, data, fileName ?? name + ".dat", mime ?? "application/octet-stream"));
		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = Multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded" };
		public byte[] data
		{
			get
			{
				if (!Multipart) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)))));
				var ms = new MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (var f in fields)
				{
					W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n");
					ms.Write(f.value, 0, f.value.Length);
					W("\r\n");
				}
				W("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
