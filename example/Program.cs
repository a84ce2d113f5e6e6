// Starts the game on the engine stand-in: builds the objects each scene would hold, with the fields
// the scenes would set, then reads one command a line (tap, key, button, wait, show) and runs frames.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// A bare argument names the scene and the last one given wins. "--screen" takes WIDTHxHEIGHT
	/// and "--prefs" takes a file. For example, "--screen 800x600 LevelSC" gives width 800, height
	/// 600 and scene LevelSC.
	/// </summary>
	public static void Main(string[] args)
	{
		string scene = "Menu", prefs = null;
		int width = 1920, height = 1080;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--screen")
			{
				string[] size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else if (args[i] == "--prefs")
				prefs = args[++i];
			else
				scene = args[i];
		}
		Start(scene, width, height);
		// Prefs are loaded only after Start, because Engine.Reset inside Start clears
		// PlayerPrefs.values and would wipe values loaded earlier.
		if (prefs != null) Engine.LoadPrefs(prefs);
		string line;
		// Input stops at end of input or once a script calls Application.Quit. The prefs file is
		// written in both cases.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		if (Engine.QuitRequested) Console.WriteLine("Quit");
		if (prefs != null) Engine.SavePrefs(prefs);
	}

	/// <summary>
	/// The builders are registered before LoadScene so the scene can be built by name.
	/// Application.LoadLevel also finds later scenes through this table when Frame runs. A name
	/// with no builder throws from the dictionary lookup.
	/// </summary>
	public static void Start(string scene, int width, int height)
	{
		Engine.Reset(width, height);
		Engine.Scenes["Menu"] = Menu;
		Engine.Scenes["LevelClassic"] = LevelClassic;
		Engine.Scenes["MainGame"] = MainGame;
		Engine.Scenes["Level"] = Level;
		Engine.Scenes["LevelSC"] = LevelSC;
		Engine.LoadScene(scene);
	}

	static void Run(string[] command)
	{
		if (command.Length == 0) return;
		switch (command[0])
		{
		case "tap":
			// Coordinates are parsed with the invariant culture, so "tap 12.5 300" reads the same
			// on any machine locale.
			Engine.Tap(float.Parse(command[1], CultureInfo.InvariantCulture), float.Parse(command[2], CultureInfo.InvariantCulture));
			break;
		case "key":
			Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), command[1]));
			break;
		case "button":
			if (command.Length > 2) Button(command[1], int.Parse(command[2])); else Button(command[1]);
			break;
		case "wait":
			Engine.Wait(float.Parse(command[1], CultureInfo.InvariantCulture));
			break;
		case "show":
			// Prints what the last frame's OnGUI calls drew. Then, for each active object, it
			// prints the hierarchy path and world position, plus the Text contents when the object
			// has one.
			foreach (string drawn in Engine.Drawn) Console.WriteLine(drawn);
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				Text text = go.GetComponent<Text>();
				Console.WriteLine(PathOf(go.transform) + " " + go.transform.position + (text != null ? " \"" + text.text + "\"" : string.Empty));
			}
			break;
		default:
			Console.WriteLine("commands: tap X Y | key Escape | button HANDLER [N] | wait SECONDS | show");
			break;
		}
	}

	// A UI button wired to a public handler of the scene's scripts, as uGUI's onClick; the frame after
	// the click runs too.
	public static void Button(string handler, params object[] args)
	{
		// Only the first script on each object is checked. The first object whose script has the
		// public method wins. DoNotWrapExceptions lets a handler's exception surface as itself
		// rather than as a reflection wrapper.
		foreach (GameObject go in Engine.Objects)
		{
			MonoBehaviour script = go.GetComponent<MonoBehaviour>();
			MethodInfo m = script == null ? null : script.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance);
			if (m == null) continue;
			m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
			Engine.Frame();
			return;
		}
		Console.WriteLine("no handler " + handler);
	}

	static string PathOf(Transform t)
	{
		// Builds a path such as "MenuDialog/Canvas/Cells3", the form GameObject.Find accepts.
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}

	static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		// The tag lets Camera.main find this camera. At z -10 it looks along +z toward objects at
		// z 0.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// The parent is set first, because the parent setter keeps the world position. Zeroing
		// localPosition afterwards puts the child on its parent.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static Transform Canvas()
	{
		return Child("Canvas", new GameObject("MenuDialog").transform).transform;
	}

	static void Menu()
	{
		MainCamera();
		new GameObject("Start").AddComponent<StartScript>();
		MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
		menu.customSkin = new GUISkin();
		menu.customSkin.customStyles = new GUIStyle[14];
		for (int i = 0; i < 14; i++) menu.customSkin.customStyles[i] = new GUIStyle();
		menu.myGUI_Dialog_Help = new Texture2D(1024, 512);
	}

	static void LevelClassic()
	{
		Camera camera = MainCamera();
		new GameObject("LevelClassic").AddComponent<LevelClassicScript>()._camPlayer = camera;
		Transform canvas = Canvas();
		for (int i = 0; i < 15; i++)
		{
			Transform cell = Child("Cells" + i, canvas).transform;
			// Lays the cells out as a 5 by 3 grid. Cell 0 sits at (-6, 3), cell 7 at (0, 0) and
			// cell 14 at (6, -3).
			cell.localPosition = new Vector3(i % 5 * 3 - 6, 3 - i / 5 * 3, 0);
			foreach (string name in new[] { "TextLevel", "TextScore", "TextWins" }) Child(name, cell).AddComponent<Text>();
			foreach (string name in new[] { "ImageOpened", "ImageSelected", "ImageLocked" }) Child(name, cell);
		}
	}

	static void MainGame()
	{
		PlayScript play = new GameObject("Play").AddComponent<PlayScript>();
		play._camPlayer = MainCamera();
		play.skin = new GUISkin();
		play.SkinGameOver = new GUISkin();
		// One texture object is shared by all four fields.
		play.myGUI_Play = play.myGUI_Home = play.myGUI_SoundOn = play.myGUI_SoundOff = new Texture2D(128, 128);
		play.myGUI_ScoreBoard = new Texture2D(1445, 55);
		new GameObject("Scripts");
		Transform canvas = Canvas();
		foreach (string name in new[] { "ImageComplete", "ImageGameOver", "Light" }) Child(name, canvas);
		Child("TextComplete", canvas).AddComponent<Text>();
		// A prefab stays outside the scene, so frames skip it and Instantiate copies it.
		GameObject fire = Engine.Prefab("Explosion");
		fire.AddComponent<Renderer>();
		ParticleSystem particles = fire.AddComponent<ParticleSystem>();
		particles.startLifetime = 1f;
		new GameObject("SpecialEffects").AddComponent<SpecialEffectsScript>().fireEffect = particles;
	}

	static void Level()
	{
		Camera camera = MainCamera();
		float[] corner = { 0.12f, 0.56f };
		for (int n = 0; n < 4; n++)
		{
			GameObject go = new GameObject("L" + (n + 1) + " Camera");
			go.transform.position = new Vector3(100 * (n + 1), 0, -10);
			// Each camera gets a 0.32 viewport square. n 0 lands at (0.12, 0.56), n 1 at (0.56,
			// 0.56), n 2 at (0.12, 0.12) and n 3 at (0.56, 0.12), a 2 by 2 grid with the first row
			// on top.
			go.AddComponent<Camera>().rect = new Rect(corner[n % 2], corner[1 - n / 2], 0.32f, 0.32f);
		}
		new GameObject("Level").AddComponent<LevelScript>()._camPlayer = camera;
	}

	static void LevelSC()
	{
		Camera camera = MainCamera();
		new GameObject("LevelSC").AddComponent<LevelSC_Script>()._camPlayer = camera;
		Transform canvas = Canvas();
		// Places the cells as a 2 by 2 grid. Cell 0 sits at (-100, 100) and cell 3 at (100, -100).
		for (int i = 0; i < 4; i++) Child("Cells0" + i, canvas).transform.localPosition = new Vector3(i % 2 * 200 - 100, 100 - i / 2 * 200, 0);
	}
}
