/*
 * A subclass overrides the virtual methods to supply the row count, heights, cells and selection
 * response, then calls ReloadData. ReloadData sums the heights into the scroll size and builds or
 * refreshes the optimizer; until then Update does nothing. Each frame, Update feeds the pointer's
 * y to the scroll and moves the optimizer's cells to the scroll position. It then shows only the
 * cells that overlap the visible frame.
 */
using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// A table on a rect: rows come through UITableViewOptimizer, are dragged with Scroll and
	/// clipped to the table; a tap on a row selects it.
	/// </summary>
	public class UITableViewController : ITableViewOptimizerDelegate, IHandler
	{
		/// <summary>
		/// Below this many pixels of vertical travel, a press and release count as a tap. Moving
		/// from y 200 to 208 selects a row; moving to 215 only scrolls.
		/// </summary>
		const int tapMovement = 10;

		public UIView view;
		private UITableViewOptimizer optimizer;
		private Scroll scroll;
		private bool touched = false;
		private IntVector2 touchStart;

		public UITableViewController(IntRect rect)
		{
			view = new UIView(rect, "Table");
			view.ClipChildrensRecursively(true);
			scroll = new Scroll(0, rect.height);
			Main.ui.handlers.Add(this);
		}

		protected virtual int NumberOfRows()
		{
			return 0;
		}

		protected virtual int HeightAtIndexPath(int indexPath)
		{
			return 0;
		}

		protected virtual UITableViewCell CellForRow(int indexPath)
		{
			return null;
		}

		protected virtual void DidSelectRow(int indexPath)
		{
		}

		public UITableViewCell OnElementAppeared(int index)
		{
			return CellForRow(index);
		}

		public UITableViewCell DequeueReusableCell<TUITableViewCell>() where TUITableViewCell : UITableViewCell, new()
		{
			return optimizer.DequeueReusableCell<TUITableViewCell>();
		}

		public void ReloadData()
		{
			var heights = new int[NumberOfRows()];
			int total = 0;
			for (int i = 0; i < heights.Length; i++)
				total += heights[i] = HeightAtIndexPath(i);
			scroll.SetSize(total);

			// The first load builds the optimizer; later loads hand it the new heights and reload
			// in place.
			if (optimizer == null)
			{
				optimizer = new UITableViewOptimizer(view, heights, this);
			}
			else
			{
				optimizer.UpdateHeights(heights);
				optimizer.ReloadData();
			}
			optimizer.UpdateVisibleViewsPosition(scroll.GetPosition());
		}

		public void Update()
		{
			if (optimizer == null || view.GetGameObject() == null)
				return;

			var mouse = UniInput.MousePosition;
			// A drag only starts on a press inside the table's visible part; the release can land
			// anywhere.
			if (Input.GetMouseButtonDown(0) && view.Visible && view.VisibleFrame() != null && view.VisibleFrame().Contains(mouse))
			{
				touched = true;
				touchStart = mouse;
				scroll.BeginTouches(mouse.y);
			}
			else if (touched && Input.GetMouseButtonUp(0))
			{
				touched = false;
				scroll.EndTouches(mouse.y);
				if (Mathf.Abs(mouse.y - touchStart.y) < tapMovement)
					SelectRowAt(mouse);
			}

			scroll.Update(mouse.y, Time.deltaTime);
			optimizer.UpdateVisibleViewsPosition(scroll.GetPosition());
			for (int i = 0; i < optimizer.used.Count; i++)
			{
				if (IntRect.Intersection(optimizer.used[i].view.Frame(), view.VisibleFrame()) != null)
					optimizer.used[i].view.Show();
				else
					optimizer.used[i].view.Hide();
			}
		}

		private void SelectRowAt(IntVector2 point)
		{
			for (int i = 0; i < optimizer.used.Count; i++)
			{
				var frame = optimizer.used[i].view.VisibleFrame();
				if (frame != null && frame.Contains(point))
				{
					DidSelectRow(optimizer.MatchIndex(i));
					return;
				}
			}
		}
	}
}
