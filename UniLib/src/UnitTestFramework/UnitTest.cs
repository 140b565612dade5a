/*
 * Test runner whose Setup attaches each type listed in UniLib.Main.testTypes; the static helpers
 * run it with a printer or a writer.
 */
namespace UnitTestFramework
{
    public class UnitTest : n.Test.nTestRunner 
	{
		protected override void Setup(n.Test.nTestSuite tests)
		{
			foreach (var t in UniLib.Main.testTypes)
				tests.type = t;
		}

		public static void RunTestsAndOutputToConsole ()
		{
            new UnitTest().RunNoPath(typeof(n.Test.Writers.nSimpleTestPrinter));
		}

		public static void RunTests ()
		{
            new UnitTest().Run(typeof(n.Test.Writers.nSimpleTestWriter));
		}
	}
}
