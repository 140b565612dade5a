/*
 * Builds the main menu: a scrolling background, a logo that slides in, icon buttons for
 * highscores, information and music, a START button and, when ads are on, a NO ADS purchase
 * button. The highscores, information and game-mode panels are built off screen. Showing a panel
 * animates the main view out and the panel to full screen, and hiding it reverses both moves.
 * Game-mode buttons store the chosen mode, and the CPU level for single player, then load the
 * SinglePlayer scene. SetupLogo must run before SetupButtons, because the NO ADS button is placed
 * using the logo's final Y and its size.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLib;
using GoogleMobileAds.Api;

public class MenuViewController : UIViewController
{
	/// <summary>
	/// Host component whose StartCoroutine runs the endless background animation.
	/// </summary>
	MonoBehaviour behaviour;
	UIView gameModeParentView;
	UIView informationMenu;
	HighscoresViewController highscoresViewController;
	BannerView bannerView;

	UIArcButton buttonRemoveAds;

	/// <summary>
	/// Frame one screen height below the visible area, where panels wait when hidden. All three
	/// frames use the screen size at construction time.
	/// </summary>
	IntRect hideLower = new IntRect(0, UnityEngine.Screen.height, UnityEngine.Screen.width, UnityEngine.Screen.height);
	/// <summary>
	/// Frame one screen height above the visible area; the main view moves here while a panel rises
	/// from below.
	/// </summary>
	IntRect hideUp = new IntRect(0, -UnityEngine.Screen.height, UnityEngine.Screen.width, UnityEngine.Screen.height);
	IntRect show = new IntRect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);

	public MenuViewController (MonoBehaviour behaviour) : base ("MenuViewController")
	{
		// Runs first because every setup step below reads Layout sizes, margins and the game rect.
		Layout.Init();

		this.behaviour = behaviour;

		view.Color = new Color32 (0, 0, 0, 0);

		SetupBkg();
		SetupLogo();
		SetupButtons();
		SetupHighscoresViewController();
		SetupGameModeMenu();
		SetupInformationMenu();
	}

	/// <summary>
	/// The main view slides up off screen while the information panel rises from hideLower to full
	/// screen.
	/// </summary>
	void ShowInformationMenu()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, hideUp, Layout.easeType );
		informationMenu.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType );
	}
	
	void HideInformationMenu()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType );
		informationMenu.PropertyAnimation(Layout.normalAnimationTime, hideLower, Layout.easeType );
	}
	
	/// <summary>
	/// The game-mode panel comes in from the right: the main view moves one screen width to the
	/// left while the panel, built at x = screen width, slides to x = 0.
	/// </summary>
	void ShowGameMode()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, 
		                       new IntRect(- UnityEngine.Screen.width, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), Layout.easeType );
		gameModeParentView.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType);
	}
	
	/// <summary>
	/// Reverse of ShowGameMode: the panel goes back to x = screen width and the main view returns
	/// to the origin.
	/// </summary>
	void HideGameMode()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType );
		gameModeParentView.PropertyAnimation(Layout.normalAnimationTime, 
		                                     new IntRect(UnityEngine.Screen.width, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), Layout.easeType );
	}

	/// <summary>
	/// Same vertical pattern as the information panel, applied to the highscores controller's view.
	/// </summary>
	void ShowHighscoresMode()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, hideUp, Layout.easeType );
		highscoresViewController.view.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType);
	}
	
	void HideHighscoresMode()
	{
		view.PropertyAnimation(Layout.normalAnimationTime, show, Layout.easeType );
		highscoresViewController.view.PropertyAnimation(Layout.normalAnimationTime, hideLower, Layout.easeType);
	}



	/// <summary>
	/// Builds the highscores screen with its exit button and parks it one screen height below, so
	/// it slides up when shown.
	/// </summary>
	void SetupHighscoresViewController()
	{
		highscoresViewController = new HighscoresViewController();

		var buttonExit = AddExitButton(highscoresViewController.view);
		buttonExit.AddTarget(() => {
			HideHighscoresMode();
		}, UIControlEvents.click);

		highscoresViewController.view.PositionInPixels = new IntVector2(0, UnityEngine.Screen.height);
	}
	
	
	void SetupInformationMenu()
	{
		// Starts one screen height below the visible area, which matches hideLower.
		informationMenu = new UIView (new IntRect(0, UnityEngine.Screen.height, 
		                                          UnityEngine.Screen.width, UnityEngine.Screen.height), "View");
		informationMenu.Color = new Color32 (0, 0, 0, 0);

		// Size is 105 by 96 base units times Layout.normalMultiplier; a multiplier of 2 gives 210
		// by 192 pixels.
		var button = new UIButton(new IntRect(0, 0, (int)(105f*Layout.normalMultiplier), (int)(96f*Layout.normalMultiplier)), "Button");
		button.AddTarget(() => {
			// Opens a web page in the system browser.
			Application.OpenURL("http://www.studio.example");
			Debug.Log("Open WWW");
		}, UIControlEvents.click);
		button.SetTexture(UniLib.Main.res.LoadTexture("retro.png"));
		informationMenu.AddSubView(button);
		button.Center();


		var buttonExit = AddExitButton(informationMenu);
		buttonExit.AddTarget(() => {
			HideInformationMenu();
		}, UIControlEvents.click);
	}

	void SetupGameModeMenu()
	{
		// Starts one screen width to the right, the spot HideGameMode sends it back to.
		gameModeParentView = new UIView (new IntRect(UnityEngine.Screen.width, 0, UnityEngine.Screen.width, UnityEngine.Screen.height),
		                                 "View");
		gameModeParentView.Color = new Color32 (0, 0, 0, 0);

		var share = new UIArcButton(new IntRect(1, 1,             
		                                        Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		share.SetText("2 PLAYERS");
		gameModeParentView.AddSubView(share);
		// The four mode buttons are placed at exitButtonYPosition minus 4, 3, 2 and 1 steps, where
		// a step is smallMargin + elementSize. With elementSize 40 and smallMargin 10, this button
		// sits 200 pixels from the exit row.
		share.LocalPositionInPixels = new IntVector2(Layout.gameRect.x, Layout.exitButtonYPosition - 4 * (Layout.smallMargin + Layout.elementSize));

		share.AddTarget(() => {
			_g.choosedGameMode = GameMode.ShareTheScreen;
			// The shared-screen and single-player modes load the same SinglePlayer scene;
			// _g.choosedGameMode tells them apart.
			Load.LoadLevel("SinglePlayer");
		}, UIControlEvents.click);

		var easy = new UIArcButton(new IntRect(1, 1,             
		                                       Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		easy.SetText("EASY");
		gameModeParentView.AddSubView(easy);
		easy.LocalPositionInPixels = new IntVector2(Layout.gameRect.x, Layout.exitButtonYPosition - 3 * (Layout.smallMargin + Layout.elementSize));
		
		easy.AddTarget(() => {
			// The CPU level is saved through Player before the scene loads, and
			// SinglePlayerController reads it back with Player.GetCPUAI.
			Player.SetCPUAI(CPUAILevel.Easy);
			_g.choosedGameMode = GameMode.SinglePlayer;
			Load.LoadLevel("SinglePlayer");
		}, UIControlEvents.click);
		
		var medium = new UIArcButton(new IntRect(1, 1,             
		                                         Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		medium.SetText("MEDIUM");
		gameModeParentView.AddSubView(medium);
		medium.LocalPositionInPixels = new IntVector2(Layout.gameRect.x, Layout.exitButtonYPosition - 2 * (Layout.smallMargin + Layout.elementSize));
		
		medium.AddTarget(() => {
			Player.SetCPUAI(CPUAILevel.Medium);
			_g.choosedGameMode = GameMode.SinglePlayer;
			Load.LoadLevel("SinglePlayer");
		}, UIControlEvents.click);
		
		var hard = new UIArcButton(new IntRect(1, 1,             
		                                       Layout.largeElementWidth, Layout.elementSize), "ButtonWide");
		hard.SetText("HARD");
		gameModeParentView.AddSubView(hard);
		hard.LocalPositionInPixels = new IntVector2(Layout.gameRect.x, Layout.exitButtonYPosition - (Layout.smallMargin + Layout.elementSize));
		
		hard.AddTarget(() => {
			Player.SetCPUAI(CPUAILevel.Hard);
			_g.choosedGameMode = GameMode.SinglePlayer;
			Load.LoadLevel("SinglePlayer");
		}, UIControlEvents.click);

		var buttonExit = AddExitButton(gameModeParentView);
		buttonExit.AddTarget(() => {
			HideGameMode();
		}, UIControlEvents.click);
	}



	/// <summary>
	/// Adds a square close button to the given view on the shared exit row, the row the game-mode
	/// buttons are stacked from. Each caller attaches its own hide action.
	/// </summary>
	UIArcIconButton AddExitButton(UIView view)
	{
		var buttonExit = new UIArcIconButton (new IntRect (0, 0, 0, 0), "ButtonClose");
		view.AddSubView(buttonExit);
		buttonExit.SizeInPixels = new IntVector2 (Layout.elementSize, Layout.elementSize);
		buttonExit.Center();
		// Center sets both axes, but only its x is kept; y is replaced with the exit row.
		buttonExit.LocalPositionInPixels = new IntVector2(buttonExit.LocalPositionInPixels.x, Layout.exitButtonYPosition);

		return buttonExit;
	}

	void SetupButtons()
	{
		// Highscore icon sits at the game rect's left x, with y set to Layout.marginBottom minus
		// one element size.
		IntRect buttonHighscoreRect = new IntRect(Layout.gameRect.x, Layout.marginBottom - Layout.elementSize, Layout.elementSize, Layout.elementSize); 
		var buttonHighscore = new UIArcIconButton (buttonHighscoreRect, "ButtonHighscore");
		view.AddSubView(buttonHighscore);
		buttonHighscore.AddTarget(() => {
			ShowHighscoresMode();
		}, UIControlEvents.click);

		//  [INFO BUTTON]
		IntRect buttonInformationRect = buttonHighscore.Frame();
		var buttonInformation = new UIArcIconButton (buttonInformationRect, "ButtonInformation");
		// Info icon copies the highscore frame and moves along x by one element plus smallMargin.
		buttonInformation.PositionInPixels = new IntVector2(buttonInformation.PositionInPixels.x + Layout.smallMargin + Layout.elementSize, buttonInformation.PositionInPixels.y);
		
		view.AddSubView(buttonInformation);
		buttonInformation.AddTarget(() => {
			ShowInformationMenu();
		}, UIControlEvents.click);

		//Music Button
		IntRect buttonPlayMusicRect = buttonInformation.Frame();
		var buttonPlayMusic = new UIArcIconButton (buttonPlayMusicRect, "ButtonMusic");
		// Placed from the info button's position, so it lands one more step along x. With x 20,
		// elementSize 40 and margin 10, the three icons sit at 20, 70 and 120.
		buttonPlayMusic.PositionInPixels = new IntVector2(buttonInformation.PositionInPixels.x + Layout.smallMargin + Layout.elementSize, buttonInformation.PositionInPixels.y);

		view.AddSubView(buttonPlayMusic);
		buttonPlayMusic.AddTarget(() => {
			// Stored as "on" or "off" with "on" as the default, so an unset preference counts as
			// on and the first tap turns music off.
			string music = PlayerPrefs.GetString(_g.pref_music, "on");
			if(music.Equals("off")) {	
				PlayerPrefs.SetString(_g.pref_music, "on");
			}
			else {
				PlayerPrefs.SetString(_g.pref_music, "off");
			}
			// Saved right away, then read back so the volume follows the stored value.
			PlayerPrefs.Save();

			music = PlayerPrefs.GetString(_g.pref_music, "on");
			if(music.Equals("off")) {	
				AudioListener.volume = 0f; //( 0 for off and 1 for on)
			}
			else {
				AudioListener.volume = 1f; //( 0 for off and 1 for on)
			}
		}, UIControlEvents.click);

		IntRect buttonNormalModeFrame = new IntRect(Layout.gameRect.x, buttonHighscore.PositionInPixels.y, 
		                                            Layout.largeElementWidth, Layout.elementSize);
		var buttonPlay = new UIArcButton (buttonNormalModeFrame, "ButtonWide");
		// This replaces the y taken from the highscore button with the info button's y minus one
		// step.
		buttonPlay.PositionInPixels = new IntVector2(Layout.gameRect.x, buttonInformation.PositionInPixels.y - Layout.smallMargin - Layout.elementSize);
		buttonPlay.SetText("START");
		
		buttonPlay.AddTarget(() => {
			ShowGameMode();
		}, UIControlEvents.click);
		
		view.AddSubView(buttonPlay);


		// Built only when Plugins.ShouldShowAds is true at construction; otherwise buttonRemoveAds
		// stays null.
		if(Plugins.ShouldShowAds()) {
			buttonRemoveAds = new UIArcButton (new IntRect (0, 0, (int)(64f * Layout.normalMultiplier), (int)(16f * Layout.normalMultiplier)), "ButtonAds");
			buttonRemoveAds.Center ();
			// Centred halfway between the START button's y and the logo's bottom edge (final Y
			// plus height). With START at 600 and a 200-tall logo at 100, (600 + 100 + 200) / 2 =
			// 450, minus half the button's height.
			buttonRemoveAds.PositionInPixels = new IntVector2 (buttonRemoveAds.PositionInPixels.x, (buttonPlay.PositionInPixels.y + logoFinalPositionY + logo.SizeInPixels.y) / 2 - buttonRemoveAds.SizeInPixels.y / 2);

			buttonRemoveAds.SetText ("NO ADS");

			buttonRemoveAds.AddTarget (() => {
				// The purchase result arrives later in BuyAdsCompletitionHandler.
				Plugins.BuyNoAds (BuyAdsCompletitionHandler);
			}, UIControlEvents.click);
			
			view.AddSubView (buttonRemoveAds);
		}
	}

	/// <summary>
	/// On success, records the purchase through Plugins and hides the button; on failure the button
	/// stays for another try.
	/// </summary>
	void BuyAdsCompletitionHandler(bool success) {
		Debug.Log ("COMPLETITION: " + success);
		if (success) {
			Plugins.BoughtNoAds ();
			buttonRemoveAds.Hide ();
		}
	}

	//Set up bkg (with animation)
	private void SetupBkg()
	{
		// Square view whose sides both use Screen.height, with its Z raised by 0.2.
		bkg = new UIView(new IntRect(0, 0, UnityEngine.Screen.height, UnityEngine.Screen.height), "Background" );
		bkg.Z += 0.2f;
		bkg.MaterialComponent = UniLib.Main.res.GetMaterial("UI-Unlit");
		bkg.SetTexture(UniLib.Main.res.GetTexture("bkg.png"), false);
		
		Material bkgMaterial = bkg.MaterialComponent;
		
		// Nothing in this class stops this coroutine.
		behaviour.StartCoroutine(AnimateBkg(bkgMaterial));
	}
	
	/// <summary>
	/// Each frame adds the frame time to t, wraps it back by 100, and scrolls the texture
	/// vertically by -t/5. A wrap shifts the offset by exactly 20, a whole number of texture
	/// repeats, so a repeating texture shows no jump.
	/// </summary>
	IEnumerator AnimateBkg(Material bkgMaterial)
	{
		while ( true )
		{
			this.t += Time.deltaTime;
			
			if(t >= 100)
				t -= 100;
			
			bkgMaterial.SetTextureOffset("_MainTex", new Vector2(0, -this.t/5f));
			yield return null;
		}
	}
	
	/// <summary>
	/// Elapsed scroll time, wrapped by 100 inside AnimateBkg.
	/// </summary>
	float t;
	UIView bkg;
	
	UIView logo;
	/// <summary>
	/// Logo's resting y after the slide-in; SetupButtons reads it to place the NO ADS button.
	/// </summary>
	int logoFinalPositionY;

	// logo animation
	private void SetupLogo()
	{
		var logoWidth = Layout.gameRect.width;
		// Logo is 4:1, so its height is a quarter of the game width: 800 wide gives 200 tall. It
		// starts at y = -height.
		var logoHeight = logoWidth / 4f;
		var logoStartY = - logoHeight;
		logo = new UIView (new IntRect(0, (int)logoStartY, (int)logoWidth, (int)logoHeight), "Logo");
		logo.SetTexture(UniLib.Main.res.LoadTexture("logoGame.png"));
		
		view.AddSubView(logo);
		logo.Center();
		// Replaces the centred position with the game rect's x and the hidden start y.
		logo.PositionInPixels = new IntVector2(Layout.gameRect.x, logoStartY);
		logoFinalPositionY = Layout.gameRect.y;
		
		Debug.Log(logo.PositionInPixels);
		// Slides over 0.6 s to the game rect's top-left corner while keeping its size.
		logo.PropertyAnimation( 0.6f, new IntRect(new IntVector2 (Layout.gameRect.x, logoFinalPositionY), logo.SizeInPixels),
		                         EaseType.decellerate); 
	}


	void OnMenuButtonPressedHandler()
	{}
}
