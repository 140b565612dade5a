using System;
using System.Collections.Generic;
using System.Linq;

namespace n.Test
{
	/// <summary>
	/// The results of the [nTest] methods of one test type.
	/// </summary>
	public class nTestResultSet
	{
		public Type Target { get; private set; }
		public List<nTestResult> Results { get; private set; }

		public nTestResultSet(Type target)
		{
			Target = target;
			Results = new List<nTestResult>();
		}

		public string Name
		{
			get { return Target.Name; }
		}

		public int Passed
		{
			get { return Results.Count(r => r.Success); }
		}

		public int Failed
		{
			get { return Results.Count(r => !r.Success); }
		}
	}
}
