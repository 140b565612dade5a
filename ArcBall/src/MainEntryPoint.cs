/*
 * Entry point built on UniLib's AppDelegate. On each scene load it creates a fresh Player, applies
 * global settings and ad plugins, and creates the menu view controller. The music preference,
 * defaulting to "on", sets the listener volume and is written back; test mode mutes audio
 * regardless.
 */
using UnityEngine;
using System.Diagnostics;
using UniLib;
using Debug = UnityEngine.Debug;


public class MainEntryPoint : AppDelegate
{
	private MenuOpponentsView menuOpponentsView;
	private Player player;

	private UniLib.Main unilib;

	protected override Camera Camera2D()
	{
		return Camera.main;
	}

 

	#region AppDelegate-realization

	protected override BuildType BuildTypeOption()
	{
		return BuildType.Versions;
	}



	protected override void OnSceneWasLoaded(int scene)
	{
		player = new Player();
		player.Init();

		SetupConfig();


		var vc = new MenuViewController(this);
		vc.name = "Menu View Controller";
	}

	#endregion

	#region Unity functions
	void Update()
	{
	}
	#endregion

	void OnPlayerNameChangedEventHandler(string newName)
	{
		player.SetName(newName);
	}

    void SetupConfig() {
        // Layout.Init sets 60 instead, so whichever of the two runs last decides the target.
        Application.targetFrameRate = 120;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Plugins.Init();
        Plugins.TryShowInterstitial();
        Plugins.TryShowBanner();
      


        string music = PlayerPrefs.GetString(_g.pref_music, "on");

        if (music == "off")
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }

	    // Writing the value back stores the "on" default when no preference existed yet.
	    PlayerPrefs.SetString(_g.pref_music, music);


		if (_g.test)
		{
			AudioListener.volume = 0f;
		}
    }
}
