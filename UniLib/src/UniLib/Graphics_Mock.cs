/*
 * Graphics test double whose fixed 256-by-256 metrics put ScreenMetrics in identity mode.
 */
namespace UniLib
{
    public class Graphics_Mock : Graphics {

        protected ScreenMetrics CreateScreenMetrics()
        {
            return new ScreenMetrics(new IntVector2(256, 256), new UnityEngine.Vector2(256, 256));
        }
    }
}
