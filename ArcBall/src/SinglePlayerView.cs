/*
 * Adds a row of three hearts and a points display above the board for single player. LifeLoss
 * greys out the hearts from right to left, and Reset refills them.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLib;

public class SinglePlayerView : GameplayView {
	
	PointsView pointsView;
	int life = 3;
	List<UIView> hearts = new List<UIView>();
	
	public SinglePlayerView() {

		
		SetupHearts();
		
		pointsView = new PointsView();
		pointsView.SetPosition(new IntVector2(border.PositionInPixels.x + border.SizeInPixels.x, border.PositionInPixels.y - pointsView.GetSizeInPixels().y - Layout.verySmallMargin));
		pointsView.SetAnchorRight();
	
	}

	public override void Update() {
		pointsView.Update();
	}

	public void AddPoints(int points) {
		pointsView.Add(points);
	}

	public void LifeLoss() {
		// Hearts grey out from the last index down; at life 3 a loss greys hearts[2]. After the
		// third loss, life goes negative and no heart changes.
		life--;
		if(life >= 0) {
			hearts[life].SetTexture(Main.res.LoadTexture("HeartGray.png"));
		}
	}

	public override void Reset() {
		base.Reset();
		life = 3;
		RestartHearts();
		pointsView.Reset();
	}
	
	void SetupHearts() {
		for(int i = 0; i < life; ++i) {
			int w = (int)(11 * Layout.normalMultiplier);
			int h = (int)(10 * Layout.normalMultiplier);
			// Hearts are spaced one and a half widths apart, just above the border's left edge.
			UIView heart = new UIView(new IntRect(border.PositionInPixels.x + i * (w + w/2), border.PositionInPixels.y - h - Layout.verySmallMargin, w, h), "View");
			
			hearts.Add(heart);
		}
		RestartHearts();
	} 
	void RestartHearts() {
		for(int i = 0; i < hearts.Count; ++i) {
			hearts[i].SetTexture(Main.res.LoadTexture("HeartRed.png"));
		}
	}
}
