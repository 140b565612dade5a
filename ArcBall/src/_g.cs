/*
 * Static settings shared across scenes: the chosen game mode, bonus points, Z depths for gameplay
 * layers, ad and store identifiers, and PlayerPrefs key names. Every field is static, so values
 * last for the app's lifetime and need no instance to read.
 */
using UnityEngine;



public class _g : MonoBehaviour
{
	public static bool test = false;
	public static bool adsInited = false;
	public static GameMode choosedGameMode;
	/// <summary>
	/// SinglePlayerController adds these points on its next update and then resets this field to
	/// zero.
	/// </summary>
	public static int additionalPoints;

	/// <summary>
	/// Z depths set per layer; popups use -6, the lowest value here.
	/// </summary>
	public static float zGameplayBorder = -4f;
	public static float zPopup = -6;
	public static float zPaddle = -3;
	public static float zBall = -3;
	public static float zFlash = -5;

	public static string adAndroidBanner = "YOUR_ADMOB_BANNER_UNIT_ID";
	public static string adAndroidInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	public static string iap_no_ads = "no_ads";

	public static string gameTypeName = "YOUR_GAME_TYPE_NAME";
	public static string adMobPublisherID = string.Empty;
	public static string publicKey = "YOUR_STORE_PUBLIC_KEY";

	public static string sceneNameMainMenu { get { return "menu"; } }

	public static string defaultPlayerName = "Player";
	public static string pref_deviceID = "deviceID";
	public static string pref_ailevelName = "ailevelName";
	public static string pref_highscoreNick = "highscore_nick";
	public static string pref_highscorePoint = "highscore_point";
	public static string pref_nick = "playerName";
	public static string pref_experience = "playerExperience";
	public static string pref_firstAppLaunch = "firstAppLaunch";
	public static string pref_music = "pref_music";

	public static float neededPaddleAccelerateForCurve = -1f;
}
