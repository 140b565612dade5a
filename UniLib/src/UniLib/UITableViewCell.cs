/*
 * Holds the one view that a table places and shows as a row.
 */
namespace UniLib
{
	public class UITableViewCell
	{
		public UIView view;

		public UITableViewCell()
		{
			view = new UIView("Cell");
		}
	}
}
