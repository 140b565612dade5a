using UniLib;

/// <summary>
/// The points counter: a label placed by its left edge, or by its right edge once anchored right.
/// </summary>
public class PointsView {
	UIMonoLabel label;
	int points;
	IntVector2 position;
	bool anchorRight;

	public PointsView() {
		label = UIMonoLabel.CreateDefaultFont();
		Update();
	}

	public void Add(int points) {
		this.points += points;
	}

	public void Reset() {
		points = 0;
	}

	public void Update() {
		label.SetText(points.ToString());
		label.PositionInPixels = anchorRight ? new IntVector2(position.x - label.SizeInPixels.x, position.y) : position;
	}

	public void SetPosition(IntVector2 position) {
		this.position = position;
		Update();
	}

	public void SetAnchorRight() {
		anchorRight = true;
		Update();
	}

	public IntVector2 GetSizeInPixels() {
		return label.SizeInPixels;
	}
}
