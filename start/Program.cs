// The host example: it plays the engine's part. It says what root object each scene creates,
// loads the first scene and runs frames for a span of game time or until Application.Quit.
// Usage: dotnet run --project start -- [seconds of game time] [folder for the saved user]
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		if (args.Length > 1)
		{
			Application.dataPath = args[1];
			Application.persistentDataPath = args[1];
		}

		Engine.RegisterScene("StartUp", () => new GameObject("StartUp").AddComponent<StartUpScript>());
		Engine.RegisterScene("Loading", () => new GameObject("Loader").AddComponent<LoaderScript>());
		Engine.RegisterScene("Game", () => new GameObject("Level").AddComponent<LevelScript>());

		Engine.LoadScene("StartUp");
		Engine.Run(seconds);
		return 0;
	}
}
