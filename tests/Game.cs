// Test helpers: start the game as the example does, and drive it through the stand-in's host API.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	// The scripts' static fields as a fresh program has them, restored before each start.
	static readonly FieldInfo[] statics = typeof(Timer_Script).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
	static readonly object[] initial = statics.Select(f => f.GetValue(null)).ToArray();

	/// <summary>A fresh run: prefs set by setup are there before start-up, as if stored earlier.</summary>
	public static void Begin(string scene = null, System.Action setup = null)
	{
		Engine.Reset();
		Engine.Output = null;
		for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, initial[i]);
		setup?.Invoke();
		Scenes.Begin(scene);
	}

	/// <summary>Level 1's race, with that car stored as the garage and level select leave it.</summary>
	public static void Race(int car = 1)
	{
		Begin(null, () => { PlayerPrefs.SetInt("SelectedPlayerCar", car); PlayerPrefs.SetInt("LevelNumer", 1); });
		Engine.LoadScene("gamePlayScene 1");
		Frames(1);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	public static void Click(float x, float y)
	{
		Engine.Click(x, y);
		Engine.Frame();
	}

	public static object Field(object o, string name) =>
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	public static void SetField(object o, string name, object value) =>
		o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);

	/// <summary>Clicks the middle of the first drawn item whose line holds the text.</summary>
	public static void ClickOn(string text)
	{
		string[] w = Engine.Gui.First(g => g.Contains(text)).Split(' ');
		string[] at = w[w.Length - 2].Split(','), size = w[w.Length - 1].Split('x');
		Click(float.Parse(at[0]) + float.Parse(size[0]) / 2, float.Parse(at[1]) + float.Parse(size[1]) / 2);
	}

	public static GameObject Obj(string name) => Engine.Named(name).First();
	public static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();
	public static string Scene => Application.loadedLevelName;
	public static bool Printed(string line) => Engine.Lines.Contains(line);
	public static bool Drawn(string text) => Engine.Gui.Any(g => g.Contains(text));
}
