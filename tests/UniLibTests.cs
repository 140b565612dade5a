/*
 * Tests UniLib directly: Library.Init makes a camera and a behaviour and initializes Main, after
 * which views, buttons, tables, animations, the atlas and the navigation bar are checked through
 * the screen dump, taps and drags. Other tests call helpers such as Complex, Range, ViewOptimizer,
 * Interpolate, IntRect and ScreenMetrics with no scene. Tap and drag use pixels from the top-left
 * of a 640x960 screen, while EngineHost.SetPointer takes y from the bottom, hence 960 - y.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using n.Test;
using UniLib;
using UnityEngine;
using Xunit;

public class UniLibTests
{
	[Fact]
	public void ViewTreeMovesAndStacksWithItsParent()
	{
		Library.Init();
		var parent = new UIView(new IntRect(10, 20, 100, 100), "Parent");
		var child = new UIView(new IntRect(0, 0, 10, 10), "Child");
		parent.AddSubView(child);
		// The local position is added to the parent's: (10 + 5, 20 + 6) = (15, 26).
		child.LocalPositionInPixels = new IntVector2(5, 6);
		var moved = new UIView(new IntRect(0, 0, 10, 10), "Moved");
		parent.AddSubView(moved);
		var other = new UIView(new IntRect(0, 0, 10, 10), "Other");
		// Adding a view to another parent moves it there: it takes the new parent's Z and survives
		// the old parent's Destroy.
		other.AddSubView(moved);
		Assert.Equal(new IntVector2(15, 26), child.PositionInPixels);
		// A child sits 0.02 in front of its parent, so after the parent moves to Z -1 the child is
		// at -1.02.
		Assert.Equal(parent.Z - 0.02f, child.Z);

		parent.PositionInPixels = new IntVector2(100, 200);
		parent.Z = -1;
		Assert.Equal(new IntVector2(105, 206), child.PositionInPixels);
		Assert.Equal(-1.02f, child.Z, 4);
		// Pixel (105, 206) is world (105 - 320, 480 - 206) = (-215, 274).
		Assert.Equal(new Vector3(105 - 320, 480 - 206, child.Z), child.GetGameObject().transform.position);
		Assert.Equal(other.Z - 0.02f, moved.Z, 4);

		parent.Destroy();
		// Destroy takes effect after a frame.
		EngineHost.Frame();
		Assert.True(child.GetGameObject() == null);
		Assert.False(moved.GetGameObject() == null);
	}

	[Fact]
	public void AnimationReachesItsEndAndCallsBackAndANewOneReplacesIt()
	{
		Library.Init();
		var view = new UIView(new IntRect(0, 0, 10, 10), "View");
		bool firstDone = false, secondDone = false;
		view.PropertyAnimation(1f, new IntRect(100, 0, 10, 10), EaseType.linear, () => firstDone = true);
		var fresh = new UIView(new IntRect(0, 0, 10, 10), "Fresh");
		fresh.PropertyAnimation(1f, new Color32(255, 0, 0, 255), EaseType.linear);
		Game.Run("wait 0.5");
		// Linear over 1 s from x 0 to 100, so halfway through x is about 50.
		Assert.InRange(view.PositionInPixels.x, 45, 55);
		Assert.Equal(255, fresh.Color.a);

		// Starting a new frame animation replaces the first one, so its callback never runs, while
		// both new animations reach their ends within 0.6 s.
		view.PropertyAnimation(0.5f, new IntRect(0, 200, 20, 40), EaseType.EaseOutQuad, () => secondDone = true);
		view.PropertyAnimation(0.5f, new Color32(255, 0, 0, 128), EaseType.linear);
		Game.Run("wait 0.6");
		Assert.False(firstDone);
		Assert.True(secondDone);
		Assert.Equal(new IntRect(0, 200, 20, 40), view.Frame());
		Assert.Equal(new Color32(255, 0, 0, 128), view.Color);
	}

	[Fact]
	public void TapOnAButtonRunsItsTargetOnlyOnTheTopmostShownButtonUnderIt()
	{
		Library.Init();
		int lower = 0, upper = 0;
		var below = new UIButton(new IntRect(0, 0, 100, 100));
		below.AddTarget(() => lower++, UIControlEvents.click);
		var above = new UIButton(new IntRect(50, 50, 100, 100));
		above.Z = -1;
		above.AddTarget(() => upper++, UIControlEvents.click);

		// The tap at (75, 75) lies under both buttons and reaches only the one at Z -1; (25, 25)
		// reaches the lower one, and (300, 300) neither.
		Game.Run("tap 75 75", "tap 25 25", "tap 300 300");
		Assert.Equal(1, upper);
		Assert.Equal(1, lower);

		// A hidden button takes no taps, so the overlap now goes to the lower button.
		above.Visible = false;
		Game.Run("tap 75 75");
		Assert.Equal(1, upper);
		Assert.Equal(2, lower);

		// A drag does not count as a click.
		Game.Run("drag 25 25 400 400");
		Assert.Equal(2, lower);
	}

	class Rows : UITableViewController
	{
		public int selected = -1;
		/// <summary>
		/// Twenty rows of 50 in a table 200 high at y 100, so rows 0 to 3 fit: y 100, 150, 200,
		/// 250.
		/// </summary>
		public Rows() : base(new IntRect(0, 100, 100, 200)) { ReloadData(); }
		protected override int NumberOfRows() { return 20; }
		protected override int HeightAtIndexPath(int indexPath) { return 50; }
		protected override void DidSelectRow(int indexPath) { selected = indexPath; }
		protected override UITableViewCell CellForRow(int indexPath)
		{
			// A reused cell keeps its old name and size, so both are set for each row.
			var cell = DequeueReusableCell<UITableViewCell>();
			cell.view.Name = "Row" + indexPath;
			cell.view.SizeInPixels = new IntVector2(100, 50);
			cell.view.Color = new Color32(0, 0, 0, 255);
			return cell;
		}
	}

	[Fact]
	public void TableShowsItsRowsScrollsThemAndSelectsTheTappedOne()
	{
		Library.Init();
		var table = new Rows();
		EngineHost.Frame();
		// Names end in a space so Row1 does not also match Row10 to Row19, since Frame takes the
		// first line that contains the text.
		Assert.Equal(new[] { 100, 150, 200, 250 }, new[] { "Row0 ", "Row1 ", "Row2 ", "Row3 " }.Select(r => Game.Frame(r)[1]).ToArray());
		Assert.DoesNotContain("Row4 ", Game.Screen());

		// Dragging up 140 pixels and waiting 3 s scrolls Row0 out; rows stay 50 apart.
		Game.Run("drag 50 280 50 140", "wait 3");
		Assert.DoesNotContain("Row0 ", Game.Screen());
		Assert.Equal(Game.Frame("Row12 ")[1] + 50, Game.Frame("Row13 ")[1]);

		Game.Tap("Row13 ");
		Assert.Equal(13, table.selected);

		Game.Run("drag 50 110 50 290", "wait 3");
		// Dragging down past the top springs back after the wait, so Row0 is again at y 100.
		Assert.Equal(100, Game.Frame("Row0 ")[1]);

		EngineHost.SetPointer(50, 960 - 110, true);
		EngineHost.Frame();
		EngineHost.SetPointer(50, 960 - 290, true);
		EngineHost.Frame();
		// The pointer stays pressed, so mid-drag Row0 is pulled below its rest but by less than
		// the 180-pixel drag.
		Assert.InRange(Game.Frame("Row0 ")[1], 101, 199);
	}

	[Fact]
	public void AtlasFindsATextureByItsName()
	{
		Library.Init();
		var paddle = Main.res.LoadTexture("paddle.png");
		Assert.Equal("paddle", paddle.name);
		Assert.NotNull(paddle.material);
		// The paddle's region spans 8 texels of its atlas texture in UV units.
		Assert.Equal(8f / paddle.texture.width, paddle.clamp.width, 5);
		Assert.NotEqual(Main.res.LoadTexture("retro").clamp, paddle.clamp);
		Assert.Null(Main.res.LoadTexture("missing.png"));

		var plain = new UIView(new IntRect(0, 0, 10, 10));
		plain.SetMeshUV(new IntRect(0, 0, 5, 5));
		Assert.Equal(new Vector2(1, 1), plain.GetGameObject().GetComponent<MeshFilter>().mesh.uv[1]);
	}

	/// <summary>
	/// One failing and one passing test, used as the only test type for the Debug build run.
	/// </summary>
	public class FailingTest : nTestBase
	{
		[nTest]
		public void Test_Fails()
		{
			Debug("about to fail");
			nAssert.AreEqual(1, 2);
		}

		[nTest]
		public void Test_BoxedValuesAreEqual()
		{
			nAssert.AreEqual((object)1, (object)1);
		}
	}

	[Fact]
	public void UnitTestRunsTheLibrarysTestsAndReportsFailures()
	{
		Library.Init();
		var log = new StringWriter();
		Console.SetOut(log);
		var suite = new UnitTestFramework.UnitTest().RunNoPath(typeof(n.Test.Writers.nSimpleTestPrinter));
		Assert.Equal(new[] { "UIView_Test", "LineWraper_Test" }, suite.Results.Select(r => r.Name));
		Assert.Equal(new[] { 4, 6 }, suite.Results.Select(r => r.Passed));
		// Nothing is printed when every test passes.
		Assert.Equal("", log.ToString());

		var types = Main.testTypes;
		Main.testTypes = new[] { typeof(FailingTest) };
		try
		{
			// A Debug build runs Main.testTypes during Init and logs the failure summary.
			Library.Init(BuildType.Debug);
			Assert.Contains("- Total: 1 tests failed", log.ToString());
			Assert.Contains("fail - FailingTest::Test_Fails", log.ToString());
			UnitTestFramework.UnitTest.RunTests();
		}
		finally
		{
			// The list is restored so other tests see the original test types.
			Main.testTypes = types;
		}
		Assert.Contains("about to fail", File.ReadAllText(Path.Combine(Application.dataPath, "TestResults.txt")));
	}

	[Fact]
	public void DatabaseCreatesReadsSavesAndLoadsAndRefusesAnEmptyPath()
	{
		var database = new Database();
		PlayerPrefs.SetString("other", "kept");
		database.CreateDatabase();
		database.Create("player/name", "Ann");
		database.Create("player/score", "12");
		// Creating an existing path replaces its value, and an empty path is ignored.
		database.Create("player/name", "Bob");
		database.Create("", "x");
		Assert.Equal("Bob", database.Read("player/name"));
		Assert.Null(database.Read("player/level"));
		database.Save("db-test");

		var loaded = new Database();
		Assert.True(loaded.Load("db-test"));
		Assert.Equal("12", loaded.Read("player/score"));
		// The player node keeps two children, name and score, with no duplicate name.
		Assert.Equal(2, loaded.data.SelectSingleNode("document/player").ChildNodes.Count);
		Assert.False(new Database().Load("db-none"));
		// Saving and loading leave unrelated PlayerPrefs keys in place.
		Assert.Equal("kept", PlayerPrefs.GetString("other"));
	}

	[Fact]
	public void ScreenMetricsConvertWithTheirOwnSizes()
	{
		new ScreenMetrics(new IntVector2(256, 256), new Vector2(256, 256));
		var metrics = new ScreenMetrics(new IntVector2(640, 960), new Vector2(10, 15));
		// A 640x960 screen over a 10x15 world puts pixel (0, 0) at (-5, 7.5), and 480 pixels, half
		// the height, is 7.5 units.
		Assert.Equal(new Vector3(-5, 7.5f, 0), metrics.ToWorldPosition(new IntVector2(0, 0)));
		Assert.Equal(7.5f, metrics.ToWorldHeight(480), 4);
		Assert.Equal(480, metrics.ToScreenHeight(7.5f));
	}

	[Fact]
	public void ArchFillsTheQuarterCircleWithAnAntialiasedEdge()
	{
		var alphas = new ArchAA().GetArch(4).Select(p => (int)p.a).ToArray();
		// The last value, 0, is transparent, and the values below 255 lie along the arc's edge.
		Assert.Equal(new[] { 255, 255, 255, 255, 255, 255, 255, 222, 255, 255, 255, 164, 255, 222, 164, 0 }, alphas);
	}

	[Fact]
	public void ComplexArithmetic()
	{
		// (1 + 2i) / (1 + i) = (1 + 2i)(1 - i) / 2 = (3 + i) / 2 = 1.5 + 0.5i; (1 + 2i)(3 - i) = 3
		// + 5i + 2 = 5 + 5i.
		var quotient = new Complex(1, 2) / new Complex(1, 1);
		Assert.Equal(new Complex(1.5, 0.5), quotient);
		Assert.Equal(new Complex(5, 5), new Complex(1, 2) * new Complex(3, -1));
		Assert.Equal(new Complex(4, 1), new Complex(1, 2) + new Complex(3, -1));
		Assert.Throws<DivideByZeroException>(() => new Complex(1, 1) / new Complex(0, 0));
		// Radius 2 at an angle of pi/2 gives (0, 2), within rounding.
		var polar = Complex.FromPolar(2, Math.PI / 2);
		Assert.Equal(0, polar.R, 5);
		Assert.Equal(2, polar.I, 5);
		Assert.False(new Complex(1, 2).Equals(null));
	}

	[Fact]
	public void PlotTransformMapsItsRangeOntoItsSizeWithYUp()
	{
		var points = new UIPlotTransform().TransformPoints(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(10, 10, 0), new Vector3(-10, -10, 0) });
		// The default maps x from -10..10 onto 0..200 and y from -10..10 onto 100..0, so (0, 0)
		// goes to (100, 50).
		Assert.Equal(new[] { new Vector3(100, 50, 0), new Vector3(200, 0, 0), new Vector3(0, 100, 0) }, points);
	}

	[Fact]
	public void GestureDirectionIsTheLongerMoveToThePointer()
	{
		var start = new IntVector2(100, 100);
		var cases = new Dictionary<Vector2, GestureDirections.Direction> {
			{ new Vector2(60, 100), GestureDirections.Direction.Left },
			{ new Vector2(160, 120), GestureDirections.Direction.Right },
			{ new Vector2(110, 150), GestureDirections.Direction.Up },
			{ new Vector2(90, 40), GestureDirections.Direction.Down },
			{ new Vector2(130, 130), GestureDirections.Direction.Up },
			{ new Vector2(104, 103), GestureDirections.Direction.Nope },
		};
		foreach (var c in cases)
		{
			// From start (100, 100): (60, 100) moves x by -40, so Left; (130, 130) moves equally
			// on both axes and gives Up; (104, 103) is too short and gives Nope.
			EngineHost.SetPointer(c.Key.x, c.Key.y, false);
			Assert.Equal(c.Value, GestureDirections.GetDirection(start, new IntVector2(0, 0)));
		}
	}

	[Fact]
	public void RangeDifferenceGivesThePartsBeforeAndAfterTheOverlap()
	{
		Func<Range[], string> show = r => string.Join(" ", r.Select(x => x == null ? "-" : x.A + ".." + x.B));
		// The result is [before, after], null where there is none; bounds are inclusive, so (2..8)
		// minus (4..5) leaves 2..3 and 6..8.
		Assert.Equal("2..4 -", show(new Range(2, 8) - new Range(5, 10)));
		Assert.Equal("- 9..10", show(new Range(5, 10) - new Range(2, 8)));
		Assert.Equal("2..3 6..8", show(new Range(2, 8) - new Range(4, 5)));
		Assert.Equal("- -", show(new Range(2, 8) - new Range(20, 30)));
	}

	class Listener : IViewOptimizer
	{
		public List<string> calls = new List<string>();
		public void HiddenIndices(Range[] range) { calls.Add("hidden " + Show(range)); }
		public void VisibleIndices(Range[] range) { calls.Add("visible " + Show(range)); }
		static string Show(Range[] r) { return string.Join(" ", r.Select(x => x == null ? "-" : x.A + ".." + x.B)); }
	}

	[Fact]
	public void ViewOptimizerReportsTheRowsThatLeaveAndEnterTheViewport()
	{
		var listener = new Listener();
		// Three rows of 50, 150 in all, under a 60-high viewport; offset 70 covers 70..130, rows 1
		// and 2, and -20 is how far row 1 starts above the viewport (70 - 50). Back at 0, rows 0
		// and 1 show, so row 2 is reported hidden and row 0 visible.
		var optimizer = new ViewOptimizer(new[] { 50, 50, 50 }, 60, listener);
		Assert.Equal(-20, optimizer.Update(-70));
		Assert.Equal(1, optimizer.GetIndexOfFirstVisibleElement());
		Assert.Equal(2, optimizer.GetIndexOfLastVisibleElement());
		Assert.Equal(0, optimizer.Update(0));
		Assert.Equal(new[] { "visible 1..2 -", "hidden - 2..2", "visible 0..0 -" }, listener.calls);

		// A single row taller than the viewport stays the first visible one, and a null listener
		// is accepted.
		var tall = new ViewOptimizer(new[] { 200 }, 60, null);
		tall.Update(-70);
		Assert.Equal(0, tall.GetIndexOfFirstVisibleElement());
	}

	[Fact]
	public void EveryEaseRunsFromStartToEnd()
	{
		foreach (EaseType ease in Enum.GetValues(typeof(EaseType)))
		{
			Assert.Equal(2f, Interpolate.Interpolation(2, 12, 0, ease), 3);
			Assert.Equal(12f, Interpolate.Interpolation(2, 12, 1, ease), 3);
		}
		Assert.Equal(7f, Interpolate.Interpolation(2, 12, 0.5f, EaseType.Linear), 3);
		// EaseInQuad at 0.5 is 2 + 10 x 0.25 = 4.5 and EaseOutQuad is 2 + 10 x 0.75 = 9.5; Clerp
		// from 350 to 10 takes the short way round through 360.
		Assert.Equal(4.5f, Interpolate.Interpolation(2, 12, 0.5f, EaseType.EaseInQuad), 3);
		Assert.Equal(9.5f, Interpolate.Interpolation(2, 12, 0.5f, EaseType.EaseOutQuad), 3);
		Assert.Equal(360f, Interpolate.Interpolation(350, 10, 0.5f, EaseType.Clerp), 3);
	}

	[Fact]
	public void IntersectionIsNullForRectsThatOnlyTouch()
	{
		Assert.Equal(new IntRect(5, 5, 5, 5), IntRect.Intersection(new IntRect(0, 0, 10, 10), new IntRect(5, 5, 10, 10)));
		// The rects share only the line x = 10, so there is no intersection.
		Assert.Null(IntRect.Intersection(new IntRect(0, 0, 10, 10), new IntRect(10, 0, 10, 10)));
	}

	[Fact]
	public void NavigationBarShowsItsButtonAtTheLeftAndHides()
	{
		Library.Init();
		var bar = new UINavigationBar();
		var button = new UINavigationButton(new IntRect(0, 0, 60, 40));
		bar.AddLeftButton(button);
		// The bar is 960 / 13 = 73 pixels high in integers, so a 40-pixel button is centred at (73
		// - 40) / 2 = 16.
		Assert.Equal(new IntVector2(0, (960 / 13 - 40) / 2), button.PositionInPixels);
		Assert.Contains("text=\"Navigation\"", Game.Screen());

		EngineHost.SetPointer(30, 960 - 30, true);
		EngineHost.Frame();
		Assert.Equal(new Color32(200, 228, 255, 255), button.label.Color);
		Game.Run("tap 30 30", "wait 0.6");
		// The label is light while pressed and returns to its normal colour after the tap and the
		// wait.
		Assert.Equal(new Color32(0, 125, 250, 255), button.label.Color);

		bar.Hide();
		Assert.DoesNotContain("Navigation", Game.Screen());
		bar.Show();
		Assert.Contains("Navigation", Game.Screen());
	}
}
