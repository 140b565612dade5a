// Stand-in for the app store's billing service. Nothing is bought: every purchase is answered
// unpaid, unless a test's own call has marked that product paid.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class BillingService
	{
		static HashSet<string> paidInTest = new HashSet<string>();

		public static void Purchase(string productId, Action<bool> completion)
		{
			bool paid = paidInTest.Contains(productId);
			Console.WriteLine("Billing: purchase of " + productId + " answered " + (paid ? "paid" : "unpaid"));
			completion(paid);
		}

		/// <summary>Only for tests: later purchases of the product answer paid, or unpaid again.</summary>
		public static void SetPaidForTest(string productId, bool paid)
		{
			if (paid) paidInTest.Add(productId);
			else paidInTest.Remove(productId);
		}
	}
}
