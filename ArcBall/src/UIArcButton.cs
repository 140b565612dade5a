using UniLib;

/// <summary>
/// An icon button with a centred label.
/// </summary>
public class UIArcButton : UIArcIconButton {
	public UIMonoLabel label;

	public UIArcButton(IntRect rect, string name) : base(rect, name) {
		label = UIMonoLabel.CreateDefaultFont();
		AddSubView(label);
	}

	public void SetText(string text) {
		label.SetText(text);
		label.Center();
	}

	public string GetText() {
		return label.Text;
	}
}
