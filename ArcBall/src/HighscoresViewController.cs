/*
 * Frames the highscore table with upper, centre and lower border images and a pink backing, all
 * children of the table view. The table's height is what is left of the game rect after four small
 * margins and one element.
 */
using UnityEngine;
using UniLib;

public class HighscoresViewController: UIViewController {

	int height = -1;
	HighscoresTableViewController highscoresTableViewController;
	UIView up, center, lower, bkg;

	public HighscoresViewController() : base("HighscoresViewController") {

		height = Layout.gameRect.height - Layout.smallMargin * 4 - Layout.elementSize;
		view.Color = new Color32(0, 0, 0, 0);
		highscoresTableViewController = new HighscoresTableViewController(new IntRect(0, 0, Layout.gameRect.width, height));
		view.AddSubView(highscoresTableViewController.view);
		highscoresTableViewController.view.PositionInPixels = new IntVector2(Layout.gameRect.x, Layout.gameRect.y);
		// The border pieces are created here, so this call must come before they are added below.
		SetupBorder();

		highscoresTableViewController.view.AddSubView(up);
		highscoresTableViewController.view.AddSubView(center);
		highscoresTableViewController.view.AddSubView(lower);
		highscoresTableViewController.view.AddSubView(bkg);

		// Every piece is shifted 4 scaled px left of the table. The top cap rises 16 scaled px
		// above it, and the bottom cap starts 3 scaled px above the table's bottom.
		up.LocalPositionInPixels = new IntVector2(-4 * Layout.normalMultiplier, -16 * Layout.normalMultiplier); 
		// The caps sit at zPopup, the backing 0.01 below it and the centre strip 0.02 below, so
		// they draw in a fixed order.
		up.Z = _g.zPopup;
		center.LocalPositionInPixels = new IntVector2(-4 * Layout.normalMultiplier, 0); 
		center.Z = _g.zPopup - 0.02f;
		lower.LocalPositionInPixels = new IntVector2(-4 * Layout.normalMultiplier, height - 3 * Layout.normalMultiplier);
		lower.Z = _g.zPopup;
		bkg.LocalPositionInPixels = new IntVector2(-1, 0);
		bkg.Z = _g.zPopup - 0.01f;
	}

	void SetupBorder() {
		
		// All three border images are 118 scaled px wide. The caps are 19 scaled px tall, and the
		// centre matches the table height.
		up = new UIView(new IntRect(0, 0, (int)(118 * Layout.normalMultiplier), (int)(19 * Layout.normalMultiplier)), "View");
		up.SetTexture(Main.res.LoadTexture("HighscoreBorderUpper"));
		center = new UIView(new IntRect(0, 0, (int)(118 * Layout.normalMultiplier), height), "View");
		center.SetTexture(Main.res.LoadTexture("HighscoreBorderCenter")); 
		lower = new UIView(new IntRect(0, 0, (int)(118 * Layout.normalMultiplier), (int)(19 * Layout.normalMultiplier)), "View");
		lower.SetTexture(Main.res.LoadTexture("HighscoreBorderLower"));

		bkg = new UIView(new IntRect(0, 0, Layout.largeElementWidth, height), "View");
		bkg.Color = new Color32(248, 212, 212, 255);

	}

}
