/*
 * Records the outcome of running one test method: the method, a pass flag, any caught exception
 * and a text log; each result starts as passed, with an empty log and no error.
 */
using System;
using System.Text;
using System.Reflection;
using UnityEngine;

namespace n.Test
{
	public class nTestResult
	{
		private MethodInfo target;
		private bool success;
		private Exception error;
		private StringBuilder log;
		public MethodInfo Target {
			get	=> target;
			set	=> target = value;
		}
		public bool Success {
			get	=> success;
			set	=> success = value;
		}
		public Exception Error {
			get	=> error;
			set	=> error = value;
		}
		public StringBuilder Log {
			get	=> log;
			set	=> log = value;
		}
		public string Name {
			get	{
				// Reads straight from Target, so a result built with a null method throws here.
				return Target.Name;
			}
		}
		public nTestResult(MethodInfo method) {
			this.Target = method;
			this.Success = true;
			this.Log = new StringBuilder();
			this.Error = null;
		}
	}
}
