namespace n.Test.Writers
{
	/// <summary>
	/// Writes nSimpleTestPrinter's report to the path.
	/// </summary>
	public class nSimpleTestWriter : nTestWriter
	{
		public void Write(string path, nTestSuite suite)
		{
			var printer = new nSimpleTestPrinter();
			printer.Write(path, suite);
			System.IO.File.WriteAllText(path, printer.output);
		}
	}
}
