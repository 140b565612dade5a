/*
 * Tracks which items of a list of sizes intersect a viewport at a given scroll position. Update
 * recomputes the first and last visible indices and reports the indices that left and entered as
 * Range pairs to the IViewOptimizer listener, hidden before visible. It returns the pixel offset
 * at which the first visible item starts.
 */
using UnityEngine;

public class ViewOptimizer {
    private IViewOptimizer viewOptimizer;

    private int[] elementsSize;
    private int position = 0;
    private int viewportSize = 0;

    /// <summary>
    /// -1 in both means nothing is visible yet.
    /// </summary>
    private int indexVisibleFirst = -1;
    private int indexVisibleLast = -1;

    public ViewOptimizer(int[] elementsSize, int viewportSize, IViewOptimizer viewOptimizer) {
        this.viewportSize = viewportSize;
        this.viewOptimizer = viewOptimizer;
        UpdateElementsSize(elementsSize);
    }

    public int GetIndexOfFirstVisibleElement() {
        return indexVisibleFirst;
    }

    public int GetIndexOfLastVisibleElement() {
        return indexVisibleLast;
    }

    public void UpdateElementsSize(int size, int count) {
        Debug.LogError("Not implemented exception");
    }

    public void UpdateElementsSize(int[] elementsSize) {
        this.elementsSize = elementsSize;
    }

    public int Update(int position) {
        this.position = position;
        var positionToStartVisible = 0;
        int indexVisibleFirst = -1;
        // The first visible element is the first whose start or end edge lies in [0,
        // viewportSize], or that covers the viewport's start. Example: sizes 50,50,50, viewport
        // 60, position -70: element 1 spans -20..30 and is first.
        for (int i = 0; i < elementsSize.Length; i++) {
            if (IsPointOnSegment(position + positionToStartVisible, 0, viewportSize) || IsPointOnSegment(position + positionToStartVisible + elementsSize[i], 0, viewportSize) || IsPointOnSegment(0, position + positionToStartVisible, position + positionToStartVisible + elementsSize[i])) {
                indexVisibleFirst = i;
                break;
            }
            positionToStartVisible += elementsSize[i];
        }

        var indexVisibleLast = -1;
        if (indexVisibleFirst != -1) {
            // positionToStartVisible still holds the first visible item's start, so the scan
            // resumes there. The last item is the first one ending past viewportSize, or else the
            // list's last. With sizes 50, 50, 50, viewport 60 and position -70, that is item 2.
            for (int i = indexVisibleFirst; i < elementsSize.Length; i++) {
                if (position + positionToStartVisible + elementsSize[i] > viewportSize) {
                    indexVisibleLast = i;
                    break;
                }
                positionToStartVisible += elementsSize[i];
            }
            if (indexVisibleLast == -1)
                indexVisibleLast = elementsSize.Length - 1;
        }

        Range rangePrevVisibility = null;
        Range rangeCurVisibility = null;
        // The fields still hold the previous range here and are overwritten only after the
        // listener calls, so the GetIndexOf methods return the old range during those calls.
        if (this.indexVisibleFirst != -1)
            rangePrevVisibility = new Range(this.indexVisibleFirst, this.indexVisibleLast);
        if (indexVisibleFirst != -1)
            rangeCurVisibility = new Range(indexVisibleFirst, indexVisibleLast);

        // Example: a previous range 0..2 and a current range 1..3 hide (0,0) in slot 0 and show
        // (3,3) in slot 1.
        if (rangePrevVisibility != null && viewOptimizer != null) {
            if (rangeCurVisibility != null)
                viewOptimizer.HiddenIndices(rangePrevVisibility - rangeCurVisibility);
            else
                viewOptimizer.HiddenIndices(new Range[] { rangePrevVisibility, null });
        }

        if (rangeCurVisibility != null && viewOptimizer != null) {
            if (rangePrevVisibility != null)
                viewOptimizer.VisibleIndices(rangeCurVisibility - rangePrevVisibility);
            else
                viewOptimizer.VisibleIndices(new Range[] { rangeCurVisibility, null });
        }

        this.indexVisibleFirst = indexVisibleFirst;
        this.indexVisibleLast = indexVisibleLast;

        return GetOffsetOfFirstVisibleElement();
	}

    private int GetOffsetOfFirstVisibleElement() {
        var offset = 0;
        var offsetHiddenElements = 0;

        // For a negative position, the result is position plus the sizes before the first visible
        // item, so -70 with sizes of 50 gives -20; otherwise it is position itself.
        if (position < 0) {
            if (GetIndexOfLastVisibleElement() - GetIndexOfFirstVisibleElement() + 1 > 0)
                offset = CalcHeight(GetIndexOfFirstVisibleElement());
            offsetHiddenElements = position + offset;
        } else {
            offsetHiddenElements = position;
        }

        return offsetHiddenElements;
    }


    private int CalcHeight(int index) {
        int res = 0;
        for (int i = 0; i < index; i++) 
            res += elementsSize[i];
        return res;
    }
	
	/// <summary>
	/// Both segment ends count as on the segment.
	/// </summary>
	private bool IsPointOnSegment(int point, int segmentA, int segmentB) {
		if (segmentA <= point && point <= segmentB)
			return true;
		return false;
	}
}
