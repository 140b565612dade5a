/*
 * Builds a full-width navigation bar at the top of the screen, sized from the screen height. It
 * has a one-pixel grey bottom border, a centred title and an optional left button. Show and Hide
 * forward to the bar view, which passes them on to every subview.
 */
using UnityEngine;
using UniLib;

namespace UniLib
{
public class UINavigationBar {

	public UIText text;
	private UIView bar;

	public UINavigationBar() {
		bar = CreateBar();
	}
	
	public void Hide() {
		bar.Hide();
	}
	
	public void Show() {
		bar.Show();
	}
	private UIView CreateBar()
	{
		// Integer division; for example a 1040 px screen gives an 80 px bar.
		int barHeight = Screen.height / 13; // top bar px height
		
		UIView bar = new UIView( new IntRect(0, 0, Screen.width, barHeight), "View");
		bar.Color = new Color32(240, 240, 240, 240);
		
			UIView bottomBorder = new UIView( new IntRect(0, 0, Screen.width, 1), "View");
			bottomBorder.Color = new Color32(172,172,172,255);
		
		bar.AddSubView(bottomBorder);
		// Placed on the last pixel row of the bar: with an 80 px bar the border sits at y 79.
		bottomBorder.LocalPositionInPixels = new IntVector2(0, barHeight - 1);
		
		Texture texture = new Texture(1, barHeight);
		
		text = new UIText( "Navigation", "Arial" );
		text.PositionInPixels = new IntVector2(0,0);
		// The title is three quarters of the bar height, for example 60 for an 80 px bar.
		text.Size = (int) (barHeight * 0.75f);
		bar.AddSubView( text );
		text.Center();
		
		return bar;
	}

	public void AddLeftButton(UINavigationButton navigationButton) {
		bar.AddSubView(navigationButton);
		// Centres the button vertically: an 80 px bar and a 40 px button give y = 20.
		navigationButton.LocalPositionInPixels = new IntVector2(0, (bar.SizeInPixels.y - navigationButton.SizeInPixels.y) / 2);
	}
}
}
