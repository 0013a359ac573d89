/*
 * What the scene files and prefabs would hold, built in code: scene objects start inactive (the
 * scene activates them once their fields are set), children are parented before their components
 * are added, and the art is blank placeholders named as the game looks them up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	/// <summary>
	/// A root object stays inactive until the scene activates it; a child follows its parent.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
		}
		else
		{
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	public static GameObject Hidden(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.SetActive(false);
		return go;
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, GameObject parent, string sprite = null)
	{
		Image image = Obj(name, parent).AddComponent<Image>();
		if (sprite != null)
		{
			image.sprite = new Sprite(sprite);
		}
		return image;
	}

	public static Button Button(string name, GameObject parent, UnityAction onClick = null)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	public static Sprite[] Sprites(params string[] names)
	{
		Sprite[] sprites = new Sprite[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			sprites[i] = new Sprite(names[i]);
		}
		return sprites;
	}

	public static AudioClip[] Clips(params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			clips[i] = new AudioClip(names[i], 1f);
		}
		return clips;
	}

	public static void Activate(params GameObject[] roots)
	{
		foreach (GameObject go in roots)
		{
			go.SetActive(true);
		}
	}
}
