// Test helper: one server stand-in for the run, and a fresh player (own data folder) for each test, run frame by frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public static class Game
{
	static PhotoServer server;
	public static string Url;
	public static PhotoServer Server
	{
		get
		{
			if (server == null)
			{
				var l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				int port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
				server = new PhotoServer(port);
				Url = "http://127.0.0.1:" + port;
			}
			return server;
		}
	}

	public static readonly List<string> Log = new List<string>();

	// Starts the player as `dotnet run --project player -- ARGS` does (Android by default), with a new data folder.
	public static string Start(params string[] args)
	{
		var s = Server;
		string data = Directory.CreateTempSubdirectory("photo-test-").FullName;
		return StartIn(data, args);
	}
	public static string StartIn(string data, params string[] args)
	{
		Log.Clear();
		Engine.OnLog = Log.Add;
		Player.RealTime = false;
		var all = new List<string> { "--data", data };
		if (!args.Contains("--server")) all.AddRange(new[] { "--server", Url ?? (Server != null ? Url : null) });
		all.AddRange(args);
		Player.Start(all.ToArray());
		return data;
	}

	public static void Do(params string[] lines) { foreach (var l in lines) Player.Exec(l); }
	public static GameObject Find(string name) => Player.Find(name);
	public static T Get<T>(string name) where T : Component => Player.Find(name).GetComponent<T>();
	public static bool Until(Func<bool> cond, float seconds = 10) => Player.Until(cond, seconds);
	public static bool Logged(string part) => Log.Any(l => l.Contains(part));
	public static void NoExceptions() => Xunit.Assert.Empty(Engine.Exceptions.Select(e => e.ToString()));
}
