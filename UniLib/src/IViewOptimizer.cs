/*
 * Receives arrays of index ranges that are reported as hidden or visible.
 */
using UniLib;

public interface IViewOptimizer
{
	void HiddenIndices (Range[] range);
	void VisibleIndices (Range[] range);
}
