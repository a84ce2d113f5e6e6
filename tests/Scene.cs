using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens a scene the way the example does, and reads what it shows.
static class Scene
{
	public static void Open(string name, int width = 1920, int height = 1080)
	{
		MenuScript.SelPage = 0;
		Program.Start(name, width, height);
	}

	public static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	public static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	// What the action writes to the console.
	public static string Log(Action action)
	{
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(stdout); }
		return log.ToString();
	}

	// Taps the middle of a GUI rect, given as OnGUI gives it (y from the top).
	public static void TapGui(float x, float y, float width, float height)
	{
		Engine.Tap(x + width / 2, Screen.height - (y + height / 2));
	}
}

// Stands where the code that is not in the first commit receives the scripts' messages.
class Receiver : MonoBehaviour
{
	public List<string> Got = new List<string>();
	void SeledObject(string name) { Got.Add(name); }
	void CreateLevel(int level) { Got.Add("CreateLevel " + level); }
	void RemoveCube(int n) { Got.Add("RemoveCube " + n); }
}
