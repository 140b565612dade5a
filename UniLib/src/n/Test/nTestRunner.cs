using System;
using System.Reflection;

namespace n.Test
{
	/// <summary>
	/// Runs every [nTest] method of the types Setup attaches, each on a new instance, and hands
	/// the suite to a writer.
	/// </summary>
	public abstract class nTestRunner
	{
		protected abstract void Setup(nTestSuite tests);

		/// <summary>
		/// The report goes to TestResults.txt in the application's data folder.
		/// </summary>
		public nTestSuite Run(Type writerType)
		{
			return Run(writerType, System.IO.Path.Combine(UnityEngine.Application.dataPath, "TestResults.txt"));
		}

		public nTestSuite RunNoPath(Type writerType)
		{
			return Run(writerType, null);
		}

		private nTestSuite Run(Type writerType, string path)
		{
			var suite = new nTestSuite();
			Setup(suite);
			for (var set = suite.Next(); set != null; set = suite.Next())
			{
				foreach (var method in set.Target.GetMethods())
				{
					if (method.GetCustomAttributes(typeof(nTest), true).Length == 0)
						continue;
					var result = new nTestResult(method);
					var instance = (nTestBase)Activator.CreateInstance(set.Target);
					instance.Results = result;
					try
					{
						method.Invoke(instance, null);
					}
					catch (TargetInvocationException e)
					{
						result.Success = false;
						result.Error = e.InnerException;
					}
					set.Results.Add(result);
				}
			}
			((nTestWriter)Activator.CreateInstance(writerType)).Write(path, suite);
			return suite;
		}
	}
}
