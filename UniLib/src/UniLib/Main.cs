using System.Collections;
using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// Sets up UniLib for a scene: pixel-perfect camera, screen metrics, resources and the UI that
	/// is updated every frame from the given behaviour's object.
	/// </summary>
	public class Main
	{
		public static Resources res;
		public static UI ui;
		public static IntRect screenRect;
		public static System.Type[] testTypes = { typeof(UIView_Test), typeof(LineWraper_Test) };

		/// <summary>
		/// The behaviour Main was last made with; coroutines can run on it.
		/// </summary>
		public static MonoBehaviour behaviour;

		public Main(MonoBehaviour behaviour)
		{
			Main.behaviour = behaviour;
		}

		public void Init(Camera camera, BuildType buildType)
		{
			// One world unit is one pixel, with the origin at the centre of the screen.
			camera.orthographic = true;
			camera.orthographicSize = Screen.height / 2f;
			Graphics.screenMetrics = new ScreenMetrics(new IntVector2(Screen.width, Screen.height), new Vector2(Screen.width, Screen.height));
			screenRect = new IntRect(0, 0, Screen.width, Screen.height);

			ui = new UI();
			res = new Resources();
			res.Init();
			behaviour.StartCoroutine(UpdateUI());

			if (buildType == BuildType.Debug)
				UnitTestFramework.UnitTest.RunTestsAndOutputToConsole();
		}

		private IEnumerator UpdateUI()
		{
			while (true)
			{
				ui.Update();
				yield return null;
			}
		}
	}
}
