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

	// The object "Dev" with the named scripts, added to each level's build.
	public static Action Dev(string components)
	{
		var types = components.Split(',').Select(n => typeof(MainUICtr).Assembly.GetType(n.Trim()) is Type t && typeof(MonoBehaviour).IsAssignableFrom(t)
			? t : throw new ArgumentException("--dev: " + n + " is no script (MonoBehaviour) of src/")).ToArray();
		return () => Inspector(Obj("Dev", (Transform)null, types));
	}

	public static void Build() => Tag(Obj("Main Camera", (Transform)null, typeof(Camera)), "MainCamera");
}
