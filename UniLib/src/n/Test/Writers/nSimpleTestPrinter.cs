/*
 * Formats a test suite's results into one text report and logs it as an error only when at least
 * one test failed, so a passing run prints nothing. Write clears the buffer, then writes a failure
 * count, a per-class summary, a raw section with each failure's debug and error blocks, and a
 * closing summary listing failed methods. Every section goes through Log, which appends formatted
 * text to output.
 */
using UnityEngine;

namespace n.Test.Writers
{
	public class nSimpleTestPrinter : nTestWriter {
		
		/// <summary>
		/// Rebuilt on every Write call and left holding the last report afterwards.
		/// </summary>
		internal string output;
		
		public void Write(string path, nTestSuite suite) {
			output = "";
			
			Log("- Total: {0} tests failed", FailedTestCount(suite));
			
			Log("\nSummary results:\n---------------\n");
			
			foreach(nTestResultSet item in suite.Results)
				PrintClassInfo(item);
			
			Log("\nTest results:\n============\n");
			
			Log("Raw test results:\n----------------\n");
			foreach(nTestResultSet item in suite.Results) {
				PrintClassInfo(item);
				
				foreach(nTestResult test in item.Results)
					if (test.Success == false)
						PrintMethodInfo(item, test, true);	
			}
			
			Log("\nSummary test results:\n--------------------");
			foreach(nTestResultSet item in suite.Results) {
				PrintClassInfo(item, true);
				
				foreach(nTestResult test in item.Results)
					if (test.Success == false) 
						PrintMethodInfo(item, test);
			}
			
			if (FailedTestCount(suite) > 0)
				Debug.LogError(output);
		}
		
		/// <summary>
		/// Counts results with Success false across all result sets in the suite.
		/// </summary>
		int FailedTestCount(nTestSuite suite) {
			int count = 0;
			
			foreach(var set in suite.Results)
				foreach(var r in set.Results)
					if (r.Success == false)
						count++;
			return count;
		}
		
		void PrintClassInfo(nTestResultSet item, bool withLeader = false) {
			if (withLeader)
				Log("\n- {0}: {1}/{2} passed\n", item.Name, item.Passed, item.Passed + item.Failed);
			else
				Log("- {0}: {1}/{2} passed\n", item.Name, item.Passed, item.Passed + item.Failed);				
		}
		
		void PrintMethodInfo(nTestResultSet parent, nTestResult item, bool withDebugAndErrors = false) {			
			// The four spaces give passing rows the same width as "fail".
			string pass = item.Success ? "    " : "fail";
			
			Log("-- {0} - {1}::{2}\n", pass, parent.Name, item.Name);
			
			if (withDebugAndErrors) {
				if (item.Log.Length > 0) {
					Log("------------------ DEBUG BLOCK -----------------\n");
					// The log text goes in as an argument, not as the format, so braces inside it
					// do not break string.Format.
					Log("{0}", item.Log.ToString());
					Log("------------------------------------------------\n");
				}
				
				if (item.Success == false) {
					Log("------------------ (UNIQUE_ERROR_MSG) ERROR BLOCK -----------------\n");
					Log("{0}\n", item.Error.ToString());
					Log("------------------------------------------------\n");
				}
			}
		}
		
		void Log(string fmt, params object[] values) {
			var text = string.Format(fmt, values);
			output += text;
		}
	}
}
