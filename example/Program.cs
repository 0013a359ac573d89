/*
 * Starts the game as Unity would: registers the scenes, loads the first one (MainMenu, or the
 * scene named as the argument), runs a frame, then plays the commands read from standard input.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "MainMenu";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				Application.persistentDataPath = args[++i];
			}
			else
			{
				scene = args[i];
			}
		}

		Host.Start(scene);
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
		{
			Host.Run(line);
		}
	}
}
