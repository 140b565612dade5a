/*
 * Closed integer interval A..B whose subtraction yields the parts of the left interval that lie
 * outside the right one.
 */
using UnityEngine;

public class Range {
    public int A;
    public int B;

    public Range(int a, int b) {
        A = a;
        B = b;
    }

    /// <summary>
    /// Slot 0 gets the piece before the overlap and slot 1 the piece after it. Each stays null when
    /// empty, and both stay null if the intervals don't overlap. Example: (2,8) - (4,6) gives (2,3)
    /// and (7,8).
    /// </summary>
    public static Range[] operator -(Range A, Range B) {
        Range[] range = new Range[2];
        var start = Mathf.Max(A.A, B.A);
        var end = Mathf.Min(A.B, B.B);
        if (end >= start) {
            var dockZoneElemFirst = Mathf.Min(A.A, start);
            var dockZoneElemLast = Mathf.Max(A.A, start);
            if (dockZoneElemFirst != dockZoneElemLast) {
                if (dockZoneElemLast > dockZoneElemFirst)
                    dockZoneElemLast--;
                else if (dockZoneElemFirst > dockZoneElemLast)
                    dockZoneElemFirst--;
                range[0] = new Range(dockZoneElemFirst, dockZoneElemLast);
            }

            var limitZoneElemFirst = Mathf.Min(A.B, end);
            var limitZoneElemLast = Mathf.Max(A.B, end);
            if (limitZoneElemFirst != limitZoneElemLast) {
                if (limitZoneElemLast > limitZoneElemFirst)
                    limitZoneElemFirst++;
                else if (limitZoneElemFirst > limitZoneElemLast)
                    limitZoneElemLast++;
                range[1] = new Range(limitZoneElemFirst, limitZoneElemLast);
            }
        }

        return range;
    }
}
