/*
 * The host's part of Unity: the scenes it knows, frames, and the player's input as commands:
 * click OBJECT METHOD [ARG], wait SECONDS, key NAME, drag DX, load SCENE, show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	public const float frameTime = 1f / 30f;

	public static void Start(string scene)
	{
		SceneManager.RegisterScene("MainMenu", MenuScene.Create);
		SceneManager.RegisterScene("FightScene", FightScene.Create);
		SceneManager.RegisterScene("PoolExamples", PoolExamplesScene.Create);
		SceneManager.LoadScene(scene);
		Engine.Step(frameTime);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "click":
				Click(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "wait":
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				Input.SetKeyDown(Enum.Parse<KeyCode>(words[1]));
				Engine.Step(frameTime);
				break;
			case "drag":
				Drag(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "load":
				SceneManager.LoadScene(words[1]);
				Engine.Step(frameTime);
				break;
			case "show":
				Console.Write(Show());
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds / frameTime); i > 0 && !Application.isQuitRequested; i--)
		{
			Engine.Step(frameTime);
		}
	}

	/// <summary>
	/// Calls a public method of a component on the object, as a Button's onClick does; a pointer
	/// handler gets a new PointerEventData.
	/// </summary>
	public static void Click(string objectName, string method, string arg)
	{
		GameObject go = Find(objectName);
		if (go == null)
		{
			Console.WriteLine("No object " + objectName);
			return;
		}
		foreach (Component component in go.GetComponentsInChildren<Component>(true))
		{
			if (component.gameObject != go)
			{
				continue;
			}
			foreach (MethodInfo info in component.GetType().GetMethods())
			{
				ParameterInfo[] ps = info.GetParameters();
				bool pointer = ps.Length == 1 && ps[0].ParameterType == typeof(PointerEventData);
				if (info.Name != method || ps.Length != (arg == null ? 0 : 1) && !pointer)
				{
					continue;
				}
				object[] values = new object[ps.Length];
				if (pointer)
				{
					values[0] = new PointerEventData(null);
				}
				else if (ps.Length == 1)
				{
					values[0] = Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture);
				}
				info.Invoke(component, values);
				return;
			}
		}
		Console.WriteLine("No method " + method + " on " + objectName);
	}

	/// <summary>
	/// One finger touches and moves dx pixels over some frames.
	/// </summary>
	public static void Drag(float dx)
	{
		const int steps = 10;
		Vector2 pos = new Vector2(400f, 300f);
		Input.SetTouch(TouchPhase.Began, pos);
		Engine.Step(frameTime);
		for (int i = 0; i < steps; i++)
		{
			pos.x += dx / steps;
			Input.SetTouch(TouchPhase.Moved, pos);
			Engine.Step(frameTime);
		}
		Input.SetTouch(TouchPhase.Ended, pos);
		Engine.Step(frameTime);
		Input.ClearTouches();
	}

	/// <summary>
	/// The object named so, or name#N for the N-th object that bears it, as Show lists them.
	/// </summary>
	public static GameObject Find(string name)
	{
		int n = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			n = int.Parse(name.Substring(hash + 1));
			name = name.Substring(0, hash);
		}
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>(true))
		{
			if (go.name == name && --n == 0)
			{
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// The screen as text: active texts, images with a sprite or a part fill, sounds heard and living things.
	/// </summary>
	public static string Show()
	{
		System.Text.StringBuilder screen = new System.Text.StringBuilder();
		Dictionary<string, int> seen = new Dictionary<string, int>();
		GameObject[] all = UnityEngine.Object.FindObjectsOfType<GameObject>(true);
		Dictionary<string, int> count = new Dictionary<string, int>();
		foreach (GameObject go in all)
		{
			count[go.name] = count.GetValueOrDefault(go.name) + 1;
		}
		foreach (GameObject go in all)
		{
			seen[go.name] = seen.GetValueOrDefault(go.name) + 1;
			if (!go.activeInHierarchy)
			{
				continue;
			}
			string name = count[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name;
			Text text = go.GetComponent<Text>();
			if (text != null)
			{
				screen.AppendLine(name + ": " + text.text);
			}
			Image image = go.GetComponent<Image>();
			if (image != null && (image.sprite != null || image.fillAmount < 1f))
			{
				screen.AppendLine(name + ": [" + (image.sprite != null ? image.sprite.name : "") + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + "]");
			}
			AudioSource source = go.GetComponent<AudioSource>();
			if (source != null && source.heard != null)
			{
				screen.AppendLine("Sound: " + source.heard.name);
			}
			Heath heath = go.GetComponent<Heath>();
			if (heath != null)
			{
				screen.AppendLine(name + " (" + go.tag + ") x=" + go.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + " health=" + heath.health.ToString("0", CultureInfo.InvariantCulture));
			}
		}
		return screen.ToString();
	}
}
