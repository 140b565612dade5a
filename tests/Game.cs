using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start does: Program's scenes and commands, on the engine stand-in.
/// </summary>
static class Game
{
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void KeepOwnPlayerPrefs()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "arcball-tests-" + Environment.ProcessId + ".json"));
	}

	/// <summary>
	/// A new start of the game with empty PlayerPrefs (after prepare), run until the menu is
	/// loaded; returns what the game logs from then on.
	/// </summary>
	public static StringWriter Start(Action prepare = null)
	{
		EngineHost.Reset();
		Network.Disconnect();
		PlayerPrefs.DeleteAll();
		typeof(Load).GetField("firstRun", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		if (prepare != null)
			prepare();
		var log = new StringWriter();
		Console.SetOut(log);
		Program.Start();
		RunUntil(() => Application.loadedLevelName == "menu");
		return log;
	}

	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		foreach (var command in commands)
			Program.Command(command, output);
		return output.ToString();
	}

	public static string Screen()
	{
		return Run("screen");
	}

	public static void RunUntil(Func<bool> condition, float seconds = 10)
	{
		for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
			EngineHost.Frame();
		Assert.True(condition());
	}

	/// <summary>
	/// The frame [x, y, width, height] of the first view on screen whose line holds that text.
	/// </summary>
	public static int[] Frame(string what)
	{
		var line = Screen().Split('\n').First(l => l.Contains(what));
		var m = Regex.Match(line, @"\[(-?\d+),(-?\d+) (\d+)x(\d+)\]");
		return Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray();
	}

	public static void Tap(string what)
	{
		var f = Frame(what);
		Run("tap " + (f[0] + f[2] / 2) + " " + (f[1] + f[3] / 2));
	}
}

/// <summary>
/// UniLib on its own: a camera and a behaviour that Main is made with, as a scene of a UniLib
/// program holds them.
/// </summary>
static class Library
{
	public static void Init(UniLib.BuildType buildType = UniLib.BuildType.Release)
	{
		EngineHost.Reset();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var behaviour = new GameObject("App").AddComponent<MonoBehaviour>();
		new UniLib.Main(behaviour).Init(camera, buildType);
	}
}
