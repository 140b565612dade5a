/*
 * Builds the shared match screen: a background, a tinted game board with a stretched border, a
 * points label and a pause button. SetPointsToEnd places the label from the border's current rect,
 * so the border must exist before it is called. Subclasses add their own widgets and override
 * Update and Reset.
 */
using UnityEngine;
using UniLib;

public class GameplayView {

	/// <summary>
	/// Invoked by the pause button's release handler, so a handler must be attached before the
	/// button is tapped.
	/// </summary>
	public System.Action OnPauseButtonPressed;
	UIMonoLabel pointsToEnd;
	public UIView gameBoard;
	protected UIView border;

	UIArcIconButton pause;
	
	public GameplayView() {
		
		SetupBkg();

		gameBoard = new UIView(Layout.gameRect, "View");
		
		gameBoard.Color = new Color32(238, 235, 192, 255);
		Object.Destroy(gameBoard.GetGameObject().GetComponent<MeshCollider>());
		
		// The border reaches 16 px left, right and below the board and 20 px above it, so width
		// grows by 32 and height by 36.
		IntRect borderRect = new IntRect(Layout.gameRect.x - 16, Layout.gameRect.y - 20, Layout.gameRect.width + 32, Layout.gameRect.height + 36);

		border = new UIView(borderRect, "View"); 
		border.SetTexture(Main.res.GetTexture("GameplayBorder.png"));
		// The 28 px cap insets keep the corners unstretched while the border resizes.
		border.ResizableImageWithCapInsets(new UIEdgeInsets(28, 28, 28, 28));
		gameBoard.AddSubView(border);
		border.Z = _g.zGameplayBorder;
		
	
		
		Object.Destroy (border.GetGameObject().GetComponent<MeshCollider>());


		pointsToEnd = UIMonoLabel.CreateDefaultFont();
		// The label's colour has zero alpha.
		pointsToEnd.Color = new Color32(0, 0, 0, 0);
		SetPointsToEnd (0, 10);

		int pauseButtonSize = (int)(16 * Layout.normalMultiplier);
		// The pause button sits left of the border, centred vertically; it fires on release inside
		// it.
		pause = new UIArcIconButton(new IntRect(border.PositionInPixels.x - pauseButtonSize, border.PositionInPixels.y + border.SizeInPixels.y / 2 - pauseButtonSize / 2, pauseButtonSize, pauseButtonSize), "ButtonPause");
		pause.AddTarget(() => {
			OnPauseButtonPressed();
		}, UIControlEvents.TouchUpInside);
	}

	public virtual void Update() {

	}

	public void SetPointsToEnd(int currentPoints, int maxPoints) {
		
		pointsToEnd.SetText(currentPoints + "/" + maxPoints);
		// Aligns the label's right edge with the border's right edge, just below the border. It is
		// recomputed on each call because the text width changes.
		pointsToEnd.PositionInPixels = new IntVector2(border.SizeInPixels.x + border.PositionInPixels.x - pointsToEnd.SizeInPixels.x, border.SizeInPixels.y + border.PositionInPixels.y + Layout.verySmallMargin);
		
	}
	
	public virtual void Reset() {
	}

	void SetupBkg() {
		// A square of the screen height on each side, pushed 0.2 back in Z behind the board.
		UIView bkg = new UIView(new IntRect(0, 0, Screen.height, Screen.height), "View");
		bkg.Z += 0.2f;
		bkg.MaterialComponent = Main.res.GetMaterial("UI-Unlit");
		bkg.SetTexture(Main.res.GetTexture("bkg.png"), false);
	}
}
