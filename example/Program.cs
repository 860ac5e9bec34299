// The engine's part, and no more: registers the scene builders, loads the first scene, runs the
// frames, and feeds them the typed input read from standard input (or a file), one command a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "StartScene";
		TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
		var player = new Player();
		player.Boot(scene);
		string line;
		while (!Engine.HasQuit && (line = input.ReadLine()) != null)
		{
			try { player.Execute(line); }
			catch (Exception e) { Console.WriteLine("[input] " + e.Message); }
		}
		return 0;
	}
}
