/*
 * Tests how pixel positions and depth propagate through nested views. A mock view stores its world
 * position and size in plain fields. Each test builds a small parent-child tree and checks the
 * absolute and local positions in pixels and the Z values. The checks show that absolute position
 * is the parent's absolute position plus the local offset, and that each nesting level sits 0.02
 * below its parent in Z.
 */
using UnityEngine;
using n.Test;

using UniLib;

namespace UniLib
{
	public class UIView_Test : nTestBase
	{
		/// <summary>
		/// The overrides keep the world position in a field and the size in a Vector3 whose z is
		/// fixed at 1. Name, Create and Instantiate do nothing, and transforms come from
		/// Object2DTransform_Mock.
		/// </summary>
		class UIView_Mock:UIView
		{
			public override string Name {
				get {
					return "";
				}
				set {
				}
			}

			protected override void Create ()
			{
			}

			Vector3 position;
			Vector3 scale;
			public override UnityEngine.Vector3 PositionInWorld {
				get {
					return this.position;
				}
				set {

					this.position = new Vector3(value.x,value.y,value.z);
				}
			}

			public override Vector2 SizeInWorld {
				get {
					return new Vector2(scale.x,scale.y);
				}
				set {

					this.scale = new Vector3(value  .x,value.y,1);
				}
			}

			protected override void Instantiate ()
			{
			}

			protected override Object2DTransform CreateObject2DTransform(ScreenMetrics screenMetrics){
				return new Object2DTransform_Mock(screenMetrics);
			}

			protected override ScreenMetrics GetScreenMetrics(){
				return base.GetScreenMetrics();
			}

			public UIView_Mock ():base("View")
			{
			}
		}

		[nTest]
		public void Test_Object2DParenting1()
		{
			UIView_Mock o = new UIView_Mock ();

			o.SizeInPixels = new IntVector2 (4, 4);
			o.PositionInPixels = new IntVector2 (2, 2);
			nAssert.AreEqual (2, o.PositionInPixels.x);
			nAssert.AreEqual (2, o.PositionInPixels.y);

			UIView_Mock child = new UIView_Mock ();
			o.AddSubView (child);

			child.SizeInPixels = new IntVector2 (6, 6);
			child.LocalPositionInPixels = new IntVector2 (1, 1);

			nAssert.AreEqual (1, child.LocalPositionInPixels.x);
			// The child's absolute position is the parent's (2,2) plus the local (1,1), giving
			// (3,3).
			nAssert.AreEqual (3, child.PositionInPixels.x);
			nAssert.AreEqual (3, child.PositionInPixels.y);
		}

		[nTest]
		public void Test_Object2DParenting2()
		{
			UIView_Mock o = new UIView_Mock ();

			o.SizeInPixels = new IntVector2 (4, 4);
			o.PositionInPixels = new IntVector2 (2, 2);

			UIView_Mock child = new UIView_Mock ();
			o.AddSubView (child);

			child.SizeInPixels = new IntVector2 (3, 3);
			child.LocalPositionInPixels = new IntVector2 (1, 1);

			o.PositionInPixels = new IntVector2 (10, 11);

			// Moving the parent to (10,11) carries the child along with its local (1,1), giving
			// (11,12); one level down puts the child's Z at 0 - 0.02.
			nAssert.AreEqual (11, child.PositionInPixels.x);
			nAssert.AreEqual (12, child.PositionInPixels.y);

			nAssert.AreEqual (0f, o.Z);
			nAssert.AreEqual (-0.02f, child.Z);
		}

		[nTest]
		public void Test_Object2DParenting3()
		{
			UIView_Mock o = new UIView_Mock ();

			o.SizeInPixels = new IntVector2 (4, 4);
			o.PositionInPixels = new IntVector2 (2, 2);

			UIView_Mock child = new UIView_Mock ();
			o.AddSubView (child);
			child.SizeInPixels = new IntVector2 (3, 3);
			child.LocalPositionInPixels = new IntVector2 (1, 1);
			child.PositionInPixels = new IntVector2 (0, 0);

			// Setting the child's absolute (0,0) under the parent at (2,2) rewrites its local
			// offset to 0 - 2 = -2.
			nAssert.AreEqual (-2, child.LocalPositionInPixels.x);
			nAssert.AreEqual (-2, child.LocalPositionInPixels.y);
		}

		[nTest]
		public void Test_Object2DAdvancedZTest()
		{
			UIView_Mock o = new UIView_Mock ();
			
			o.SizeInPixels = new IntVector2 (4, 4);
			o.PositionInPixels = new IntVector2 (2, 2);
			
			UIView_Mock child = new UIView_Mock ();
			child.SizeInPixels = new IntVector2 (3, 3);
			child.LocalPositionInPixels = new IntVector2 (1, 1);

			UIView_Mock child_child = new UIView_Mock ();
			child.AddSubView (child_child);
			child_child.SizeInPixels = new IntVector2 (3, 3);
			child_child.LocalPositionInPixels = new IntVector2 (1, 1);
			child_child.PositionInPixels = new IntVector2 (0, 0);
			
			// The grandchild is nested before child joins o, yet the later o.Z change still
			// propagates: -0.1 + 2 × (-0.02) = -0.14.
			o.AddSubView (child);
			o.Z = -0.1f;
			
			nAssert.AreEqual (-0.14f, child_child.Z);
		}

	}
}
