/*
 * A table cell whose base view is replaced by a wide small button.
 */
using UnityEngine;
using UniLib;

public class TestTableViewCell : UITableViewCell {

	public TestTableViewCell() : base() {
		view.Destroy();
		view = new UIArcButton(new IntRect(0, 0, Layout.largeElementWidth, (int)(16 * Layout.normalMultiplier)), "ButtonSmallWide");
	}
}
