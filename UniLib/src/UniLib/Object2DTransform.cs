namespace UniLib
{
	/// <summary>
	/// Pixel-to-world conversion of an object, built on the screen's metrics.
	/// </summary>
	public class Object2DTransform
	{
		protected ScreenMetrics screenMetrics;

		public Object2DTransform(ScreenMetrics screenMetrics)
		{
			this.screenMetrics = screenMetrics;
		}
	}
}
