// Stand-in for the app's servers (the photo-service API and the asset hosts): serves a data folder on http://127.0.0.1:PORT/
// only. The app's WWW sends every http URL's path+query here, so requests are routed on the path alone: get_xml,
// get_series_list, get_contests_info, upload (by last segment, ".html" or not), else the data folder's files, where a
// missing X.assetbundle is packed from the folder X (a _u3d/_ios/_android suffix dropped) in the stand-in bundle format.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml;

public sealed class PhotoServer : IDisposable
{
	// The host written in the replies' URLs; the app's WWW rewrites any host to its server setting.
	const string Host = "http://photo-service.example/";
	public readonly string DataDir, UploadDir;
	readonly HttpListener listener = new HttpListener();
	readonly byte[] key;

	static void Main(string[] args)
	{
		int port = 0;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: dotnet run --project stubs/server -- PORT [DATA_DIR]");
			Environment.ExitCode = 2;
			return;
		}
		var s = new PhotoServer(port, args.Length > 1 ? args[1] : null);
		Console.WriteLine("serving " + s.DataDir + " on http://127.0.0.1:" + port + "/, uploads in " + s.UploadDir);
		Thread.Sleep(Timeout.Infinite);
	}

	public PhotoServer(int port, string dataDir = null)
	{
		DataDir = Path.GetFullPath(dataDir ?? Find("stubs/server/data"));
		UploadDir = Directory.CreateTempSubdirectory("photo-server-").FullName;
		// The app's own data-format key: what Encryption.MD5.GetICMkey() returns, read from its source.
		var m = Regex.Match(File.ReadAllText(Find("src/Encryption/MD5.cs")), @"GetICMkey\s*\(\s*\)\s*\{\s*return\s*""([^""]+)""");
		if (!m.Success) throw new InvalidDataException("no key in src/Encryption/MD5.cs");
		key = Encoding.ASCII.GetBytes(m.Groups[1].Value);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); } catch (Exception) { break; }
				_ = Task.Run(() => Serve(c));
			}
		});
	}

	public void Dispose() => listener.Close();

	// rel under the first folder, walking up from this source file's folder, the current one or the binary's.
	static string Find(string rel, [CallerFilePath] string source = "")
	{
		foreach (var start in new[] { Path.GetDirectoryName(source), Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var d = start; !string.IsNullOrEmpty(d); d = Path.GetDirectoryName(d))
				if (File.Exists(Path.Combine(d, rel)) || Directory.Exists(Path.Combine(d, rel))) return Path.Combine(d, rel);
		throw new FileNotFoundException("cannot find " + rel);
	}

	void Serve(HttpListenerContext c)
	{
		int status = 200;
		byte[] body;
		string type = "text/plain; charset=utf-8", path = c.Request.Url.AbsolutePath;
		try
		{
			var form = Form(c.Request);
			string last = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));
			string api = last.EndsWith(".html") ? last.Substring(0, last.Length - 5) : last;
			string reply = api == "get_xml" ? Catalogue(Field(form, "version"))
				: api == "get_series_list" ? SeriesList(Field(form, "order"))
				: api == "get_contests_info" ? Contests(Field(form, "serieid"))
				: api == "upload" ? Upload(form)
				: null;
			if (reply != null)
			{
				body = Encoding.UTF8.GetBytes(reply);
				if (reply.StartsWith("[")) type = "application/json; charset=utf-8";
			}
			else
				(body, type) = StaticFile(Uri.UnescapeDataString(path));
			if (body == null) (status, body, type) = (404, Encoding.UTF8.GetBytes("not found"), "text/plain; charset=utf-8");
		}
		catch (Exception e)
		{
			(status, body) = (e is ArgumentException ? 400 : 500, Encoding.UTF8.GetBytes(e.Message));
		}
		Console.WriteLine(c.Request.HttpMethod + " " + path + c.Request.Url.Query + " -> " + status);
		c.Response.StatusCode = status;
		c.Response.ContentType = type;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body);
		c.Response.Close();
	}

	// Query and body fields: url-encoded or multipart/form-data (as the app's WWWForm posts them).
	static Dictionary<string, byte[]> Form(HttpListenerRequest r)
	{
		var f = new Dictionary<string, byte[]>();
		void Add(System.Collections.Specialized.NameValueCollection q) { foreach (string k in q) if (k != null) f[k] = Encoding.UTF8.GetBytes(q[k]); }
		Add(r.QueryString);
		if (!r.HasEntityBody) return f;
		var ms = new MemoryStream();
		r.InputStream.CopyTo(ms);
		byte[] b = ms.ToArray();
		var boundary = Regex.Match(r.ContentType ?? "", "multipart/form-data;.*boundary=\"?([^\";]+)");
		if (!boundary.Success) { Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(b))); return f; }
		byte[] sep = Encoding.ASCII.GetBytes("\r\n--" + boundary.Groups[1].Value);
		int At(byte[] p, int from) { int i = from < 0 ? -1 : b.AsSpan(from).IndexOf(p); return i < 0 ? -1 : i + from; }
		// Each part runs from after its boundary line to the CRLF before the next boundary.
		for (int i = At(sep.AsSpan(2).ToArray(), 0); i >= 0;)
		{
			int head = i + sep.Length - 2, data = At("\r\n\r\n"u8.ToArray(), head), next = At(sep, data);
			if (data < 0 || next < 0) break;
			var name = Regex.Match(Encoding.UTF8.GetString(b, head, data - head), "name=\"([^\"]*)\"");
			if (name.Success) f[name.Groups[1].Value] = b[(data + 4)..next];
			i = next + 2;
		}
		return f;
	}

	static string Field(Dictionary<string, byte[]> f, string name) => f.TryGetValue(name, out var v) ? Encoding.UTF8.GetString(v) : "";

	// "1" when the app's version is the catalogue's, else the catalogue text (which carries its version).
	string Catalogue(string version)
	{
		string text = File.ReadAllText(Path.Combine(DataDir, "series_list.xml"));
		var doc = new XmlDocument { XmlResolver = null };
		doc.LoadXml(text);
		return version == doc.SelectSingleNode("series_list/version/@version")?.Value ? "1" : text;
	}

	// [{"serie_id":"N"},...] sorted by the order's column of series_order.txt, highest first.
	string SeriesList(string order)
	{
		int col = Array.IndexOf(new[] { "new", "like", "hot" }, order) + 1;
		if (col == 0) throw new ArgumentException("order must be new, like or hot");
		var rows = File.ReadLines(Path.Combine(DataDir, "series_order.txt")).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
			.Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		return JsonSerializer.Serialize(rows.OrderByDescending(r => long.Parse(r[col])).Select(r => new Dictionary<string, string> { ["serie_id"] = r[0] }));
	}

	// contests/<serieid>.json as it stands, or null when the series has none.
	string Contests(string serie)
	{
		string file = Path.Combine(DataDir, "contests", serie + ".json");
		return Regex.IsMatch(serie, @"^\d+$") && File.Exists(file) ? File.ReadAllText(file).Trim() : "null";
	}

	// Keeps the photo and its fields in the token's folder; "-1" without token or photo, "-9" once the token has three.
	string Upload(Dictionary<string, byte[]> f)
	{
		string token = Field(f, "token"), contest = Field(f, "contestid");
		if (token.Length == 0 || !f.TryGetValue("photo", out var photo) || photo.Length == 0) return "-1";
		string folder = Regex.IsMatch(token, "^[A-Za-z0-9_-]{1,64}$") ? token : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token)))[..16];
		string dir = Path.Combine(UploadDir, folder);
		lock (listener)
		{
			Directory.CreateDirectory(dir);
			int n = Directory.GetFiles(dir, "*.txt").Length + 1;
			if (n > 3) return "-9";
			string name = n + (photo[0] == 0x89 ? ".png" : photo[0] == 0xFF ? ".jpg" : ".dat");
			File.WriteAllBytes(Path.Combine(dir, name), photo);
			File.WriteAllText(Path.Combine(dir, n + ".txt"), "contestid=" + contest + "\ndescription=" + Field(f, "description") + "\ncharacterid=" + Field(f, "characterid") + "\n");
			string url = Host + "uploads/" + folder + "/" + name;
			return JsonSerializer.Serialize(new[] { "1", url, url + "?qr", Host + "share/" + folder + "/" + n, Host + "event/" + contest });
		}
	}

	(byte[], string) StaticFile(string path)
	{
		string root = path.StartsWith("/uploads/") ? UploadDir : DataDir;
		string full = Path.GetFullPath(Path.Combine(root, path.Substring(root == DataDir ? 1 : 9)));
		if (!full.StartsWith(root + Path.DirectorySeparatorChar)) return (null, null);
		string ext = Path.GetExtension(full).ToLowerInvariant();
		string type = ext switch
		{
			".xml" => "text/xml; charset=utf-8", ".json" => "application/json; charset=utf-8", ".txt" => "text/plain; charset=utf-8",
			".png" => "image/png", ".jpg" => "image/jpeg", _ => "application/octet-stream"
		};
		return (File.Exists(full) ? File.ReadAllBytes(full) : ext == ".assetbundle" ? Bundle(full) : null, type);
	}

	// Sticker bundles (paster_*) are the DES-encrypted bundle itself (PasterAssetController decrypts the file);
	// character bundles hold one TextAsset named after the bundle whose bytes are the DES-encrypted bundle of the model
	// (CCharacterAssetLoader / WWWLoadTest). DES as Encryption.MD5 does it: key = IV = the key's ASCII bytes.
	byte[] Bundle(string file)
	{
		string name = Path.GetFileNameWithoutExtension(file);
		string dir = Path.Combine(Path.GetDirectoryName(file), Regex.Replace(name, "_(u3d|ios|android)$", ""));
		if (!Directory.Exists(dir)) return null;
		// Prefabs first: a bundle's first entry is its mainAsset.
		byte[] inner = Zip(Directory.GetFiles(dir).OrderBy(p => p.EndsWith(".prefab") ? 0 : 1).ThenBy(p => p, StringComparer.Ordinal)
			.Select(p => (Path.GetFileName(p), File.ReadAllBytes(p))));
		using var des = DES.Create();
		des.Key = key;
		byte[] sealedInner = des.EncryptCbc(inner, key, PaddingMode.PKCS7);
		return name.StartsWith("paster_") ? sealedInner : Zip(new[] { (name + ".bytes", sealedInner) });
	}

	static byte[] Zip(IEnumerable<(string, byte[])> entries)
	{
		var ms = new MemoryStream();
		using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			foreach (var (name, bytes) in entries)
				using (var s = zip.CreateEntry(name).Open()) s.Write(bytes);
		return ms.ToArray();
	}
}
