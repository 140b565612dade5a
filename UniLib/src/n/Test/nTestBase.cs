/*
 * Base for test classes; Debug appends lines to Results' log.
 */
namespace n.Test {

public class nTestBase {
	
	public nTestResult Results {get; set;}
	
	public void Debug(string message) {
		Results.Log.AppendLine(message);
	}
}
}
