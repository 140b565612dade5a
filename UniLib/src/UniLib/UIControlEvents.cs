namespace UniLib
{
	/// <summary>
	/// These are sequential values, not bit flags, so the All entries cannot be combined with OR to
	/// mean several events.
	/// </summary>
	public enum UIControlEvents{
		
		/// <summary>
		/// Only the first tap of a sequence.
		/// </summary>
		TouchDown					=	0,         //  //touch down at single tap
		TouchDownRepeat				=	1,         //  //touch down at double tap or later
		TouchDragInside				=	2,
		TouchDragOutside			=	3,
		TouchDragEnter				=	4,
		TouchDragExit				=	5,
		TouchUpInside				=	6,
		TouchUpOutside				=	7,
		TouchCancel					=	8,
		
		/// <summary>
		/// Raised by value controls such as sliders.
		/// </summary>
		ValueChanged				=	9,         //  // sliders, etc.
		
		EditingDidBegin				=	10,       //  // UITextField
		EditingChanged				=	11,
		EditingDidEnd				=	12,
		EditingDidEndOnExit			=	13,       //  // 'return key' ending editing
		
		AllTouchEvents				=	14,       //  // for touch events
		AllEditingEvents			=	15,       //  // for UITextField
		/// <summary>
		/// These are single values here, not the ranges their names suggest.
		/// </summary>
		ApplicationReserved			= 	16,        //  // range available for application use
		SystemReserved				=	17,        //  // range reserved for internal framework use
		AllEvents					=	18,        //  // for any event
		click						=	TouchUpInside,
	};
}
