// Player: the Android app around Unity. Answers the activity calls the code makes (AndroidJavaObject.Handler), holds the
// StateData statics, and queues what the native side sends back (UnitySendMessage), delivered at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const string StateData = "com.lorbefen.charactercamera.bottommenu.StateData";
	public static string Album, Locale = "EN", Saved;
	static readonly Queue<string[]> inbox = new Queue<string[]>();

	public static void Init(string token, string sid, string album, string locale)
	{
		var s = new AndroidJavaClass(StateData);
		s.SetStatic("token", token ?? "");
		s.SetStatic("sid", sid ?? "");
		s.SetStatic("open_activity_mark", "");
		s.SetStatic("flag", "");
		Album = album == null ? null : Path.GetFullPath(album);
		Locale = locale ?? "EN"; Saved = null;
		lock (inbox) inbox.Clear();
		AndroidJavaObject.Handler = Answer;
	}

	// UnitySendMessage(obj, method, arg): delivered at the next frame.
	public static void Send(string obj, string method, string arg = "") { lock (inbox) inbox.Enqueue(new[] { obj, method, arg ?? "" }); }
	public static void Deliver()
	{
		string[][] now;
		lock (inbox) { now = inbox.ToArray(); inbox.Clear(); }
		foreach (var m in now)
		{
			var go = GameObject.Find(m[0]);
			if (go == null) Player.Print("host: UnitySendMessage: object " + m[0] + " not found (" + m[1] + ")");
			else go.SendMessage(m[1], m[2]);
		}
	}

	static object Answer(string cls, string method, object[] a)
	{
		Player.Print("host: " + method + "(" + string.Join(", ", a.Select(x => x is byte[] b ? "byte[" + b.Length + "]" : x is string s ? "\"" + s + "\"" : x + "")) + ")");
		switch (method)
		{
			case "localLanguage": return Locale;
			case "openAlbum":
				if (Album != null) Send("UICtr", "ImagePathMessage", Album);
				else Player.Print("host: no --album file: the album is closed without a choice");
				break;
			case "saveImage":
				var dir = Path.Combine(Application.persistentDataPath, (string)a[1]);
				Directory.CreateDirectory(dir);
				var file = Path.Combine(dir, "IMG_" + (Directory.GetFiles(dir).Length + 1) + ".jpg");
				File.WriteAllBytes(Saved = file, (byte[])a[0]);
				Send((string)a[2], "lslMessage", file);
				break;
			// The app keeps the record (saveRecData) and puts the saved photo where NativeScene.Submit(contestid) reads it.
			case "UploadPicture":
				if (Saved != null) File.Copy(Saved, Application.persistentDataPath + "/Choosed.png", true);
				break;
		}
		return null;
	}
}
