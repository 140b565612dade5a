/*
 * Keeps table cells only for visible rows. ViewOptimizer works out the visible index range from
 * the scroll position and calls HiddenIndices and VisibleIndices, which move cells between the
 * ordered used list and the free stack. Cells come from the delegate's OnElementAppeared, and
 * UpdateVisibleViewsPosition then stacks them by row height.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace UniLib {
	public class UITableViewOptimizer : IViewOptimizer {
		private int[] heights;
        private UIView view;
        private ViewOptimizer viewOptimizer;
		
		Stack<UITableViewCell> free = new Stack<UITableViewCell>();
        /// <summary>
        /// used[0] holds the first visible row, and the rest follow in index order.
        /// </summary>
        public List<UITableViewCell> used = new List<UITableViewCell>();
        private ITableViewOptimizerDelegate tableViewOptimizerDelegate;

		public UITableViewOptimizer(UIView view, int[] heights, ITableViewOptimizerDelegate tableViewOptimizerDelegate) {
			this.view = view;
			this.tableViewOptimizerDelegate = tableViewOptimizerDelegate;
			viewOptimizer = new ViewOptimizer(heights, this.view.SizeInPixels.y, this);
			UpdateHeights(heights);
		}

		public void ReloadData() {
            var startRange = viewOptimizer.GetIndexOfFirstVisibleElement();
            var endRange = viewOptimizer.GetIndexOfLastVisibleElement();

			if (startRange != -1) {
				// Dropping and re-requesting the whole visible range as slot 0 makes the delegate
				// rebuild every visible cell without scrolling.
				var elementsToRemove = new Range[] { new Range(startRange, endRange), null };
				var elementsToAdd = new Range[] { new Range(startRange, endRange), null };

				HiddenIndices(elementsToRemove);
				VisibleIndices(elementsToAdd);
			}
		}

		public int MatchIndex(int index) {
			// Example: with first visible row 12, slot 2 in used is row 14.
			return viewOptimizer.GetIndexOfFirstVisibleElement() + index;
		}

		public void HiddenIndices(Range[] range) {
			// Slot 0 rows sit at the front of used and slot 1 rows at the back; each range removes
			// B - A + 1 cells.
			if (range[0] != null) {
				var distance = range[0].B - range[0].A;
				for (int i = 0; i <= distance; i++)
					HideIndex(0);
			}

			if (range[1] != null)  {
				var distance = range[1].B - range[1].A;
				for (int i = 0; i <= distance; i++) 
					HideIndex(used.Count - 1);
			}
		}

		public void VisibleIndices(Range[] range) {
			if (range[0] != null) {
				var startIndex = range[0].A;
				// i increments so slot 0 rows keep ascending order at the front.
				int i = 0;
				while (startIndex <= range[0].B) {
                    used.Insert(i, tableViewOptimizerDelegate.OnElementAppeared(startIndex));
					startIndex++;
					i++;
				}
			}

			if (range[1] != null) {
				var startIndex = range[1].A;
				while (startIndex <= range[1].B) {
					used.Insert(used.Count, tableViewOptimizerDelegate.OnElementAppeared(startIndex));
					startIndex++;
				}
			}
        }

        public UITableViewCell DequeueReusableCell<TUITableViewCell>() where TUITableViewCell : UITableViewCell, new()
        {
            // With no free cell, a new one is made and its view is added under the table view;
            // pooled cells are only shown again.
            if (free.Count == 0)
            {
                TUITableViewCell cell = new TUITableViewCell();
                view.AddSubView(cell.view);
				return cell;
            }
            else
            {
				var popedItem = free.Pop();
				popedItem.view.Show();
				return popedItem;
            }
        }

		public void UpdateHeights(int[] heights) {
			this.heights = heights;
			viewOptimizer.UpdateElementsSize(heights);
		}

		public void UpdateVisibleViewsPosition(int pos_) {
			var position = viewOptimizer.Update(pos_);
            int offset = 0;
            int index = viewOptimizer.GetIndexOfFirstVisibleElement();
            for (int i = 0; i < used.Count; i++) 
            {
                // Cells stack from the offset ViewOptimizer returns. With heights 40, 60, 50,
                // first visible row 1 and offset -20, used[0] sits at -20 and used[1] at 40.
                used[i].view.LocalPositionInPixels = new IntVector2(0, position + offset);
                if (index >= heights.Length || index < 0)
                    return;

                offset += heights[index]; 
                index++;
            }
		}

		public void Hide() {
			for (int i = 0; i < used.Count; i++)
			{				
				used[i].view.Hide();
			}
		}

		public void Show() {
			for (int i = 0; i < used.Count; i++)
			{
				used[i].view.Show();
			}
		}

		private void HideIndex(int index) {
			used[index].view.Hide();
			free.Push(used[index]);
			used.RemoveAt(index);
		}
	}
}
