// Player: a developer's test scene, as Unity runs a script put on an object of an otherwise empty scene when Play is
// pressed: a "Main Camera" (tag MainCamera) and the object "Dev" with the named src/ components, given the inspector
// defaults. The app's levels 0 and 1 stay registered; in such a build each scene holds the object "Dev" too.
using System;
using System.Linq;
using UnityEngine;
using static Build;

public static class SceneDev
{
	public const int Level = 2;

	public static void Register(string components)
	{
		var types = components.Split(',').Select(n => typeof(MainUICtr).Assembly.GetType(n.Trim()) is Type t && typeof(MonoBehaviour).IsAssignableFrom(t)
			? t : throw new ArgumentException("--dev: " + n + " is no script (MonoBehaviour) of src/")).ToArray();
		Action dev = () => Inspector(Obj("Dev", (Transform)null, types));
		Engine.RegisterLevel(0, Scene0.Name, Scene0.Build + dev);
		Engine.RegisterLevel(1, "CameraScene", Scene1.Build + dev);
		Engine.RegisterLevel(Level, "Dev", () => { Tag(Obj("Main Camera", (Transform)null, typeof(Camera)), "MainCamera"); dev(); });
	}
}
