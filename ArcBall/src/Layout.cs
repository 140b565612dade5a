/*
 * Static layout values computed once from the screen size. A 440x760 game area is scaled by the
 * screen width over a 640-wide reference, placed 100 scaled units from the left and centred
 * vertically. UI element sizes and margins use the same scale. Init must run before these fields
 * are read.
 */
using UnityEngine;

public class Layout
{

	public static int exitButtonYPosition;
	public static float physicsMultiplier;

	public static EaseType easeType = EaseType.easeOutCirc;


	public static float normalAnimationTime = 0.45f;

	public static int verySmallMargin = -1;
	public static int smallMargin = -1;
	public static int marginBottom = -1;
	public static int largeElementWidth = 110;

	public static int elementSize = 32;

	private static bool inited;

	public static DPI dpi;

	private static int zeroPointX;
	private static int zeroPointY;

	public static IntRect gameRect;
	public static IntVector2 middleButtonPosition;

	public static float normalMultiplier = 1f;

	public static string gpxExtension = string.Empty;

	/// <summary>
	/// Example: a 1280x1920 screen gives multiplierW 2 and normalMultiplier 8. The game area is
	/// then 880x1520 at x 200 and y 960 - 760 = 200, and physicsMultiplier is 1520 / 760 = 2.
	/// </summary>
	private static void ScaleToScreen(IntVector2 screenSize) {

		IntVector2 fromSize = new IntVector2(640, 960);
		IntVector2 toSize = new IntVector2(440, 760);
		float multiplierW = (float)screenSize.x / fromSize.x;

		normalMultiplier = multiplierW * 4;

		zeroPointX = (int)(100 * multiplierW);
		zeroPointY = screenSize.y / 2 - (int)(380 * multiplierW);

		Debug.Log("Normal multiplier: " + normalMultiplier);

		gameRect = new IntRect(zeroPointX, zeroPointY, (int) (toSize.x * multiplierW), (int)(toSize.y * multiplierW));
		physicsMultiplier = (float) gameRect.height / toSize.y;
		Debug.Log("Phy: " + physicsMultiplier);
	}
	
	

	/// <summary>
	/// The inited guard stops the element sizes from being multiplied again on later calls; the
	/// frame rate is set on every call.
	/// </summary>
	public static void Init() {
		Application.targetFrameRate = 60;
		if (!inited) {
			ScaleToScreen(new IntVector2(Screen.width, Screen.height));
			
			inited = true;
			Debug.Log("Screen.dpi: " + Screen.dpi + ", with multiplier: " + normalMultiplier);
			
			elementSize = (int)(elementSize * normalMultiplier);
			largeElementWidth = (int)(largeElementWidth * normalMultiplier);
			// Half of the width left over after three elements sit side by side. For example, an
			// 880-wide area with 256-pixel elements gives (880 - 768) / 2 = 56.
			smallMargin = ((gameRect.width - (3 * elementSize))) / 2;
			verySmallMargin = smallMargin/2;
			// The bottom edge of the game area; the exit button sits one element height above it.
			marginBottom = gameRect.y + gameRect.height;
		     exitButtonYPosition =  gameRect.y + gameRect.height - elementSize;
      
		}
	}
}
