/*
 * Each test starts a new world: a new data folder, fresh game singletons, the host's scenes and
 * a fixed random seed; then it plays the host's commands.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected string dataPath;

	protected void Start(string scene, string data = null)
	{
		Engine.Reset();
		dataPath = data ?? Directory.CreateTempSubdirectory("save").FullName;
		Application.persistentDataPath = dataPath;
		PlayerSaveManager.instance = new PlayerSaveManager();
		LoadConfigTool.instance = new LoadConfigTool();
		UnityEngine.Random.InitState(7);
		Host.Start(scene);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Run(command);
		}
	}

	protected static GameObject Find(string name)
	{
		return Host.Find(name);
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	protected static PlayerSaveData Save
	{
		get { return PlayerSaveManager.instance.PlayerSave; }
	}

	protected static bool Active(string name)
	{
		GameObject go = Find(name);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// What the game writes to standard output while play runs.
	/// </summary>
	protected static string Logged(Action play)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			play();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static string Logged(params string[] commands)
	{
		return Logged(() => Run(commands));
	}
}
