/*
 * A tappable view that switches texture between normal and pressed images and runs callbacks on
 * touch. Callbacks come from two places: actions registered per UIControlEvents through AddTarget,
 * and the older per-state Action fields fired from the ActiveState setter. On touch down the
 * registered TouchDown action runs and the state becomes Pressed. On touch up the TouchUpInside
 * action runs and the state becomes Released, which the setter at once turns back into Normal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UniLib
{
public class UIButton : UIView, ITapRecognizer
{
	[System.Obsolete("This property will be removed in next release.")]
	public System.Action OnPressedEvent;

	[System.Obsolete("This property will be removed in next release.")]
	public System.Action OnReleasedEvent;

	[System.Obsolete("This property will be removed in next release.")]
	public System.Action OnLostFocusEvent;

	[System.Obsolete("This property will be removed in next release.")]
	public System.Action OnNormalStateEvent;

	[System.Obsolete("This property will be removed in next release.")]
	public enum UIButtonState
	{
		Pressed,
		Hover,
		Normal,
		Released,
		LostFocus,
	}

	[System.Obsolete("This property will be removed in next release.")]
	private UIButtonState activeState;
    
	public Texture2D texOnHover = null;
	public Texture2D texOnPressed = null;
	public Texture2D texOnNormalState = null;
	
	/// <summary>
	/// Holds one action per control event, so a later AddTarget for the same event replaces the
	/// earlier action.
	/// </summary>
	private Dictionary<UIControlEvents, System.Action> actionForEvent = new Dictionary<UIControlEvents, System.Action>();
	
	public UIButton(IntRect rect, string name = "Button") : base(rect, name)
	{
		// Setting Normal here finds no normal texture yet, so the default button texture assigned
		// just below is what the button starts with.
		ActiveState = UIButtonState.Normal;
		MaterialComponent = Main.res.GetMaterial("Unlit");
		Texture = Main.res.GetTexture("UIButton.png");
	}

	public void AddTarget(System.Action action, UIControlEvents forControlEvent)
	{
		actionForEvent[forControlEvent] = action;
	}

	public override void OnTouchDown(IntVector2 position)
	{
		base.OnTouchDown(position);
		// The registered action runs before the state change, so it still sees the button's
		// previous state and texture.
		TryInvokeActionEvent(UIControlEvents.TouchDown);
		ActiveState = UIButtonState.Pressed;
	}

	public override void OnTouchUp(IntVector2 position)
	{
		base.OnTouchUp(position);
		TryInvokeActionEvent(UIControlEvents.TouchUpInside);
		ActiveState = UIButtonState.Released;
	}

	[System.Obsolete("This property will be removed in next release.")]
	public UIButtonState ActiveState
	{
		get { return activeState; }
		set
		{
			// The field is written before the switch, so handlers fired below read the new state;
			// Hover matches no case and only stores the value.
			activeState = value;
			switch (value)
			{
                
				case UIButtonState.Normal:
					if (OnNormalStateEvent != null)
						OnNormalStateEvent();
					if (TexOnNormalState != null)
						Texture = TexOnNormalState;
					break;
				case UIButtonState.Pressed:
					OnPressed();
					if (texOnPressed != null)
						Texture = texOnPressed;
					break;
				case UIButtonState.Released:
					if (OnReleasedEvent != null)
						OnReleasedEvent();
					// Released is passed through: the recursive assignment fires the Normal
					// handlers and texture, so after a touch up ActiveState reads Normal, not
					// Released.
					ActiveState = UIButtonState.Normal;
					break;
				case UIButtonState.LostFocus:
					if (OnLostFocusEvent != null)
						OnLostFocusEvent();
					if (TexOnNormalState != null)
						Texture = TexOnNormalState;
					break;
			}
		}
	}

	public Texture2D TexOnNormalState
	{
		get { return texOnNormalState; }
		// The chained assignment also puts the new image on the view at once, whatever the current
		// state is.
		set { texOnNormalState = Texture = value; }
	}

	/// <summary>
	/// Subclasses can override this to react to Pressed; an override that skips the base call stops
	/// OnPressedEvent from firing.
	/// </summary>
	protected virtual void OnPressed()
	{
		if (OnPressedEvent != null)
			OnPressedEvent();
	}
    
	private void TryInvokeActionEvent(UIControlEvents controlEvent)
	{
		// Events with no registered action are silently ignored.
		if (actionForEvent.ContainsKey(controlEvent))
			actionForEvent[controlEvent]();
	}
}
}
