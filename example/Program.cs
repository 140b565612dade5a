using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does Unity's part for ArcBall. It builds each scene's objects as the scene holds
/// them, runs frames of 1/60 s and turns the commands read from input into touches:
/// tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, screen, quit (pixels from the top-left).
/// </summary>
public static class Program
{
	const int dragStep = 40;

	public static void Main()
	{
		Run(Console.In, Console.Out);
	}

	public static void Run(TextReader input, TextWriter output)
	{
		Start();
		string line;
		while ((line = input.ReadLine()) != null && Command(line, output))
		{
		}
	}

	/// <summary>
	/// Sets the screen, registers the scenes in build order and loads the first.
	/// </summary>
	public static void Start()
	{
		EngineHost.SetScreen(640, 960);
		EngineHost.RegisterScene("load", BuildLoad);
		EngineHost.RegisterScene("menu", BuildMenu);
		EngineHost.RegisterScene("SinglePlayer", BuildSinglePlayer);
		EngineHost.LoadScene("load");
	}

	public static bool Command(string line, TextWriter output)
	{
		var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		var n = new float[words.Length - 1];
		for (int i = 1; i < words.Length; i++)
			n[i - 1] = float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "tap":
				Pointer(n[0], n[1], true);
				Pointer(n[0], n[1], false);
				break;
			case "drag":
				int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(n[2] - n[0]), Math.Abs(n[3] - n[1])) / dragStep));
				for (int i = 0; i <= steps; i++)
					Pointer(n[0] + (n[2] - n[0]) * i / steps, n[1] + (n[3] - n[1]) * i / steps, true);
				Pointer(n[2], n[3], false);
				break;
			case "wait":
				for (int i = 0; i < Math.Round(n[0] * 60); i++)
					EngineHost.Frame();
				break;
			case "screen":
				foreach (var view in EngineHost.DescribeScreen())
					output.WriteLine(view);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("Commands: tap X Y, drag X1 Y1 X2 Y2, wait SECONDS, screen, quit");
				break;
		}
		return true;
	}

	/// <summary>
	/// One frame with the pointer there, from the top-left as the views' frames are.
	/// </summary>
	static void Pointer(float x, float y, bool held)
	{
		EngineHost.SetPointer(x, Screen.height - y, held);
		EngineHost.Frame();
	}

	static void BuildLoad()
	{
		new GameObject("Load").AddComponent<Load>();
		new GameObject("loader");
		new GameObject("loadingPercentProgressText").AddComponent<TextMesh>();
	}

	static void BuildCamera()
	{
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
	}

	static void BuildMenu()
	{
		BuildCamera();
		new GameObject("MainEntryPoint").AddComponent<MainEntryPoint>();
	}

	static void BuildSinglePlayer()
	{
		BuildCamera();
		var wallLeft = Body("WallLeft");
		var wallRight = Body("WallRight");
		var lowerPaddle = Paddle("LowerPaddle", false);
		var upperPaddle = Paddle("UpperPaddle", true);

		var ball = GameObject.CreatePrimitive(PrimitiveType.Cube);
		ball.name = ball.tag = "ball";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<AudioSource>();
		ball.AddComponent<NetworkView>().enabled = false;
		ball.AddComponent<NetworkRigidbody>().enabled = false;
		ball.AddComponent<Ball>().ignoredColliders = new GameObject[0];

		Dragging(new GameObject("TapDetection"), lowerPaddle, wallLeft, wallRight);
		Dragging(new GameObject("TapDetection1"), upperPaddle, wallLeft, wallRight);
		var tapDetection = new GameObject("TapDetection2");

		var gameplay = new GameObject("GameplayController").AddComponent<GameplayController>();
		gameplay.tapDetection = tapDetection;
		gameplay.ball = ball;
		gameplay.lowerPaddle = lowerPaddle;
		gameplay.upperPaddle = upperPaddle;
		gameplay.wallLeft = wallLeft;
		gameplay.wallRight = wallRight;
		gameplay.networkPlayerLower = NetworkPaddle("NetworkPlayerLower", wallLeft, wallRight);
		gameplay.networkPlayerUpper = NetworkPaddle("NetworkPlayerUpper", wallLeft, wallRight);
	}

	/// <summary>
	/// An object with a box collider, on the board's depth.
	/// </summary>
	static GameObject Body(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		go.transform.position = new Vector3(0, 0, _g.zBall);
		return go;
	}

	static GameObject Paddle(string name, bool upper)
	{
		var go = Body(name);
		go.AddComponent<Rigidbody>().isKinematic = true;
		var paddle = go.AddComponent<Paddle>();
		paddle.upper = upper;
		paddle.lower = !upper;
		return go;
	}

	/// <summary>
	/// A network paddle prefab: out of play, its collider and dragging off until it is spawned.
	/// </summary>
	static GameObject NetworkPaddle(string name, GameObject wallLeft, GameObject wallRight)
	{
		var go = Body(name);
		go.transform.position = new Vector3(0, 100000, _g.zBall);
		go.GetComponent<BoxCollider>().enabled = false;
		Dragging(go, go, wallLeft, wallRight).enabled = false;
		return go;
	}

	static Dragging Dragging(GameObject go, GameObject paddle, GameObject wallLeft, GameObject wallRight)
	{
		var dragging = go.AddComponent<Dragging>();
		dragging.paddle = paddle;
		dragging.wallLeft = wallLeft;
		dragging.wallRight = wallRight;
		return dragging;
	}
}
