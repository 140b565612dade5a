/*
 * Text-only button used in the navigation bar. Its background is fully transparent and its blue
 * label turns pale while pressed. On release, or when the touch leaves, the label fades back to
 * blue over half a second.
 */
using UnityEngine;

using UniLib;

namespace UniLib
{
public class UINavigationButton : UIButton {
	
	public UIText label;
	
	/// <summary>
	/// Holds the label's most recent colour fade, so a new press can stop it.
	/// </summary>
	AnimationDetails ad;	
	
	public UINavigationButton( IntRect rect ) : base(rect) {

		label = new UIText("Category", "Arial");
		// Label size is 40% of the button height, for example 16 for a 40 px rect.
		label.Size = (int) (rect.height * 0.4f);
		label.Color = new Color32(0,125,250, 255);
		Color = new Color32(0,0,0,0);
		AddSubView( label );
		label.Center();
	}

	public override void OnTouchDown(IntVector2 position)
	{
		base.OnTouchDown( position );
		// Stopping the running fade first keeps it from overwriting the pressed colour set below.
		if( ad != null )
		ad.Stop();	 
		
		label.Color = new Color32(200, 228, 255, 255);
	}
	
	public override void OnTouchUp(IntVector2 position)
	{
		base.OnTouchUp( position );
		ad = label.PropertyAnimation( 0.5f , 
			new Color32(0,125,250, 255),
			EaseType.Linear,
			null
		);	
	}
	
	public override void OnLeft()
	{
		base.OnLeft();
		ad = label.PropertyAnimation( 0.5f , 
			new Color32(0,125,250, 255),
			EaseType.Linear,
			null
		);	
	}

}
}
