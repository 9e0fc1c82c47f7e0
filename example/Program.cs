// The host's part: the console program that plays the engine's role for the game's scripts. It
// builds the scenes, runs frames and turns typed commands into input; see README.md.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "title");
		Engine.Step();
		Engine.Step();
		Console.WriteLine(Host.Look());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(Host.Run(line));
		}
	}
}
