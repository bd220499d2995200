// Stand-in for the Unity player: hands the engine its scene table, loads scene Boot and runs frames
// for the seconds of game time given on the command line (or until the game quits), printing each
// scene load, then tells the game it quits.
using System;
using System.Globalization;
using UnityEngine;

namespace UnityPlayer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
			EngineHost.SceneLoaded += name => Console.WriteLine("Loaded scene " + name);
			SceneTable.Register();
			Application.LoadLevel(SceneTable.Boot);
			int frames = (int)Math.Round(seconds / EngineHost.FrameStep);
			for (int i = 0; i < frames && !Application.QuitRequested; i++)
				EngineHost.Frame();
			EngineHost.Broadcast("OnApplicationQuit", null);
			Console.WriteLine("Ran " + Time.frameCount + " frames (" + Time.unscaledTime.ToString("F1", CultureInfo.InvariantCulture) + " s)");
			return 0;
		}
	}
}
