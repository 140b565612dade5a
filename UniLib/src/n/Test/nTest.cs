/*
 * Marker attribute, usable only on methods, that carries no data.
 */
using System;
namespace n.Test {
	[AttributeUsage(AttributeTargets.Method)]
    public class nTest : Attribute { public nTest() {}  }
}
