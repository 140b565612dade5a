/*
 * Adds a second counter for the upper player, placed right-aligned above the border and counting
 * to 5.
 */
using UnityEngine;
using UniLib;

public class ShareScreenView : GameplayView {

	UIMonoLabel pointsToEndUpper;

	public ShareScreenView() {
		pointsToEndUpper = UIMonoLabel.CreateDefaultFont();
		SetPointsToEndUpper(0, 5);
	}

	public void SetPointsToEndUpper(int currentPoints, int maxPoints) {
		pointsToEndUpper.SetText(currentPoints + "/" + maxPoints);
		// Places the counter above the border, right-aligned, with a very small margin below it.
		pointsToEndUpper.PositionInPixels = new IntVector2(border.SizeInPixels.x + border.PositionInPixels.x - pointsToEndUpper.SizeInPixels.x, border.PositionInPixels.y - pointsToEndUpper.SizeInPixels.y - Layout.verySmallMargin);
	}

	/// <summary>
	/// Resets the upper counter to 0 of 5.
	/// </summary>
	public override void Reset () {
		base.Reset ();
		SetPointsToEndUpper(0, 5);
	}
}
