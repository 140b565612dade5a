/*
 * Builds a translucent full-screen layer that holds a title and two stacked buttons, and starts it
 * hidden. Present fills in the title for the popup type and shows the layer. A button click hides
 * it again before raising that button's event.
 */
using UnityEngine;
using UniLib;

/// <summary>
/// A popup over the whole screen with its title and RESUME and MENU buttons; either button closes
/// it and raises its event.
/// </summary>
public class UIArcPopup {
	public System.Action OnResumeButtonPressed;
	public System.Action OnReturnToMainMenuButtonPressed;

	/// <summary>
	/// Present indexes this by the PopupType value, so entry i is the title for value i.
	/// </summary>
	static string[] titles = { "PAUSE", "YOU WIN", "GAME OVER", "THE END" };

	UIView background;
	UIMonoLabel title;

	public UIArcPopup() {
		background = new UIView(new IntRect(0, 0, Screen.width, Screen.height), "Popup");
		background.Color = new Color32(0, 0, 0, 160);
		background.Z = _g.zPopup;
		title = UIMonoLabel.CreateDefaultFont();
		background.AddSubView(title);

		AddButton("RESUME", 0).AddTarget(() => {
			// Hiding first means the handler already sees the popup closed and can present it
			// again.
			Close();
			OnResumeButtonPressed();
		}, UIControlEvents.click);
		AddButton("MENU", 1).AddTarget(() => {
			Close();
			OnReturnToMainMenuButtonPressed();
		}, UIControlEvents.click);
		Close();
	}

	UIArcButton AddButton(string text, int row) {
		var button = new UIArcButton(new IntRect(0, 0, Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		background.AddSubView(button);
		button.SetText(text);
		button.Center();
		button.LocalPositionInPixels = new IntVector2(button.LocalPositionInPixels.x, button.LocalPositionInPixels.y + row * (Layout.elementSize + Layout.smallMargin));
		return button;
	}

	public void Present(PopupType popupType) {
		title.SetText(titles[(int)popupType]);
		title.Center();
		// The title is centred again on every call, so the lift of two element heights never
		// builds up over repeated Present calls.
		title.LocalPositionInPixels = new IntVector2(title.LocalPositionInPixels.x, title.LocalPositionInPixels.y - 2 * Layout.elementSize);
		background.Show();
	}

	void Close() {
		background.Hide();
	}
}
