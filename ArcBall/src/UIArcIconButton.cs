using UniLib;

/// <summary>
/// A button with the texture named by its name, such as "ButtonClose".
/// </summary>
public class UIArcIconButton : UIButton {
	public UIArcIconButton(IntRect rect, string name) : base(rect, name) {
		SetTexture(Main.res.LoadTexture(name));
	}
}
