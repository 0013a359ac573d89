/*
 * Each test starts a new world: a new data folder, fresh game singletons, the host's scenes and
 * a fixed random seed; then it plays the host's commands.
 */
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
		Random.InitState(7);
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
}
