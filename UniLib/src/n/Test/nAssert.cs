/*
 * Assertion helpers that throw a plain Exception when values differ, mostly naming both values in
 * the message. Overloads cover bool, int, float, string, IntRect and object.
 */
using System;

namespace n.Test
{
	public static class nAssert
	{			
		/// <summary>
		/// Extension form on bool; its message omits the values.
		/// </summary>
		public static void ShouldBe(this bool actual, bool expected)
		{
			if (actual != expected)
			{							
				throw new Exception("Invalid boolean condition");
			}
		}

		public static void AreEqual(bool expected, bool actual)
		{
			if (actual != expected)
			{							
				throw new Exception("Invalid boolean condition. Expected: " + expected + ", but got: " + actual);
			}
		}

		/// <summary>
		/// For objects this compares with Equals, so equal boxed values that are separate boxes
		/// pass.
		/// </summary>
		public static void AreEqual(object expected, object actual) 
		{ 
			if (!object.Equals(actual, expected))
			{								
				throw new Exception("Invalid int condition. Expected: " + expected + ", but got: " + actual); 
			}
		}

		/// <summary>
		/// Two int arguments bind here rather than to the object overload.
		/// </summary>
		public static void AreEqual(int expected, int actual) 
		{ 
			if (actual != expected)
			{								
				throw new Exception("Invalid int condition. Expected: " + expected + ", but got: " + actual); 
			}
		}

		public static void AreEqual(IntRect expected, IntRect actual) 
		{ 
			// Relies on IntRect's != operator for the comparison.
			if (actual != expected)
			{								
				throw new Exception("Invalid IntRect condition. Expected: " + expected + ", but got: " + actual); 
			}
		}

		public static void AreEqual(float expected, float actual) 
		{ 
			// Compares exactly with no tolerance, so NaN never passes.
			if (actual != expected)
			{								
				throw new Exception("Invalid int condition. Expected: " + expected + ", but got: " + actual); 
			}
		}


		public static void AreEqual(string expected, string actual)
		{
			// String != compares contents ordinally, and two nulls pass.
			if (actual != expected)
			{				
				throw new Exception("Invalid int condition. Expected: \"" + expected + "\"," +  " but got: " + actual);
			}
		}			
	}
}
