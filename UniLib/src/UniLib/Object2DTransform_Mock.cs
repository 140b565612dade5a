/*
 * Object2DTransform subclass for tests that only passes the screen metrics to its base.
 */
namespace UniLib
{
    public class Object2DTransform_Mock : Object2DTransform
    {
        public Object2DTransform_Mock(ScreenMetrics screenMetrics)
            : base(screenMetrics)
        {
        }
    }
}
