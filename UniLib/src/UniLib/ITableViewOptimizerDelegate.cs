/*
 * Supplies the table cell to show when the element at an index appears.
 */
namespace UniLib
{
	public interface ITableViewOptimizerDelegate
	{
		UITableViewCell OnElementAppeared(int index);
	}
}
