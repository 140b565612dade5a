/*
 * Unit tests for LineWrapper_Mock.WrapLine that check where line breaks fall for a given width,
 * with the last argument null. Each test replaces the returned "\n" breaks with "/" so the
 * expected result fits on one line. Together they expect breaks only at spaces, words longer than
 * the width kept whole, and empty or space-only input left as it is.
 */
using n.Test;

public class LineWraper_Test : nTestBase
{
	LineWrapper_Mock lineWrapper = new LineWrapper_Mock();
	
	[nTest]
	public void Test_DoWrapLine1()
	{
		var wrappedText = lineWrapper.WrapLine("aaaa aaaa aaaa aaaa", 6, null);
		
		nAssert.AreEqual("aaaa/aaaa/aaaa/aaaa", wrappedText.Replace("\n", "/"));
	}
	
	[nTest]
	public void Test_DoWrapLine2()
	{
		// Width 10 fits two three-letter words plus their space (7 characters), but a third would
		// need 11, so the expected lines pair the words and the odd seventh word ends up alone.
		var wrappedText = lineWrapper.WrapLine("aaa aaa aaa aaa aaa aaa aaa", 10, null);
		
		nAssert.AreEqual("aaa aaa/aaa aaa/aaa aaa/aaa", wrappedText.Replace("\n", "/"));
	}
	
	[nTest]
	public void Test_DoWrapLine3()
	{
		var wrappedText = lineWrapper.WrapLine("a a a", 3, null);
		
		nAssert.AreEqual("a/a/a", wrappedText.Replace("\n", "/"));
	}	

	
	[nTest]
	public void Test_DoWrapLine4()
	{
		// The 14- and 16-letter words exceed width 10, yet the expected output keeps them unsplit
		// on their own lines, so a break may only come at a space.
		var wrappedText = lineWrapper.WrapLine("aaaaaaaaaaaaaa a aaaaaaaaaaaaaaaa", 10, null);
		
		nAssert.AreEqual("aaaaaaaaaaaaaa/a/aaaaaaaaaaaaaaaa", wrappedText.Replace("\n", "/"));
	}
	
	[nTest]
	public void Test_DoWrapLine5()
	{
		var wrappedText = lineWrapper.WrapLine("", 10, null);
		
		nAssert.AreEqual("", wrappedText.Replace("\n", "/"));
	}

	[nTest]
	public void Test_DoWrapLine6()
	{
		// A lone space at width 2 is expected back unchanged, with no break added and nothing
		// trimmed.
		var wrappedText = lineWrapper.WrapLine(" ", 2, null);
		
		nAssert.AreEqual(" ", wrappedText.Replace("\n", "/"));
	}

}
