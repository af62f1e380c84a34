using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Plays the host: opens a screen, feeds it the keys typed on standard input, one a line, and prints
// what the screen shows after each. Usage: [scene] [--channel name] [--guide n] [--save file]
public static class Program
{
	static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
		{ "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
		{ "down", KeyCode.DownArrow }, { "enter", KeyCode.Return }, { "back", KeyCode.Escape },
		{ "menu", KeyCode.Menu }, { "1", KeyCode.Alpha1 }, { "2", KeyCode.Alpha2 },
		{ "3", KeyCode.Alpha3 }, { "4", KeyCode.Alpha4 }, { "5", KeyCode.Alpha5 },
	};
	static HashSet<string> shown = new HashSet<string>();
	static string shownScene;

	public static void Main(string[] args)
	{
		string scene = "home_new2", channel = "tv", save = "game.save.json";
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--channel") channel = args[++i];
			else if (args[i] == "--guide") Game.guideBattle = int.Parse(args[++i]);
			else if (args[i] == "--save") save = args[++i];
			else scene = args[i];
		}
		PlayerPrefs.FilePath = save;
		// As the platform does at the start.
		PublishConfig.init(14, null, channel, channel, null, null, null);
		Game.isShiboyun = channel == "shiboyun";
		bool going = Play.Open(scene) && Play.Run();
		Print();
		string line;
		while (going && (line = Console.ReadLine()) != null) {
			KeyCode key;
			if (!keys.TryGetValue(line.Trim().ToLower(), out key)) {
				Console.WriteLine("keys: left right up down enter back menu 1 2 3 4 5");
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			going = Play.Key(key);
			Print();
		}
		if (Play.Outside != null) Console.WriteLine("scene " + Play.Outside + " is not part of this project");
		if (Host.quitRequested) Console.WriteLine("the game quit");
		// Unity writes PlayerPrefs when the game ends.
		PlayerPrefs.Save();
	}

	// The active objects with their texts: in full for a new scene, then what changed.
	static void Print()
	{
		if (Play.Outside != null || Host.quitRequested) return;
		if (shownScene != Play.Scene) {
			Console.WriteLine("== " + Play.Scene + " ==");
			shown.Clear();
			shownScene = Play.Scene;
		}
		List<string> lines = new List<string>();
		foreach (GameObject go in Host.AllObjects())
			if (go.activeInHierarchy) lines.Add(Describe(go));
		bool first = shown.Count == 0;
		foreach (string l in shown)
			if (!lines.Contains(l)) Console.WriteLine("- " + l);
		foreach (string l in lines)
			if (!shown.Contains(l)) Console.WriteLine((first ? "  " : "+ ") + l);
		shown = new HashSet<string>(lines);
	}

	static string Describe(GameObject go)
	{
		string s = Play.Path(go);
		Text text = go.GetComponent<Text>();
		if (text != null) s += ": " + text.text;
		if (go.transform.localScale.x != 1f) s += " (scale " + go.transform.localScale.x + ")";
		Image image = go.GetComponent<Image>();
		if (image != null && image.fillAmount < 1f) s += " (fill " + image.fillAmount + ")";
		if (image != null && image.color.r > image.color.g) s += " (red)";
		else if (image != null && image.color.r < 1f) s += " (dimmed)";
		return s;
	}
}
