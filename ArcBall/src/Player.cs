using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's device id, name, chosen CPU level and top ten highscores, kept in PlayerPrefs;
/// the highscores as a Database.
/// </summary>
public class Player {
	const string highscoresDatabase = "highscores";
	const int maxHighscores = 10;

	/// <summary>
	/// The first launch keeps a new device id.
	/// </summary>
	public void Init() {
		if(!PlayerPrefs.HasKey(_g.pref_firstAppLaunch)) {
			PlayerPrefs.SetString(_g.pref_deviceID, System.Guid.NewGuid().ToString());
			PlayerPrefs.SetInt(_g.pref_firstAppLaunch, 0);
			PlayerPrefs.Save();
		}
	}

	public void SetName(string name) {
		PlayerPrefs.SetString(_g.pref_nick, name);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The saved scores, best first.
	/// </summary>
	public List<HighscoreItem> GetHighscores() {
		var highscores = new List<HighscoreItem>();
		var database = new Database();
		if(database.Load(highscoresDatabase)) {
			for(int i = 0; i < maxHighscores; i++) {
				string nick = database.Read(_g.pref_highscoreNick + i);
				string points = database.Read(_g.pref_highscorePoint + i);
				if(nick == null || points == null)
					break;
				highscores.Add(new HighscoreItem(nick, uint.Parse(points)));
			}
		}
		return highscores;
	}

	/// <summary>
	/// Keeps the score under the player's name when it makes the top ten.
	/// </summary>
	public static void TryAddHighscore(int points) {
		var highscores = new Player().GetHighscores();
		highscores.Add(new HighscoreItem(PlayerPrefs.GetString(_g.pref_nick, _g.defaultPlayerName), (uint)points));
		highscores = highscores.OrderByDescending(h => h.points).Take(maxHighscores).ToList();

		var database = new Database();
		database.Load(highscoresDatabase);
		for(int i = 0; i < highscores.Count; i++) {
			database.Create(_g.pref_highscoreNick + i, highscores[i].nick);
			database.Create(_g.pref_highscorePoint + i, highscores[i].points.ToString());
		}
		database.Save(highscoresDatabase);
	}

	public static void SetCPUAI(CPUAILevel level) {
		PlayerPrefs.SetInt(_g.pref_ailevelName, (int)level);
	}

	/// <summary>
	/// Medium until a level is chosen.
	/// </summary>
	public static CPUAILevel GetCPUAI() {
		return (CPUAILevel)PlayerPrefs.GetInt(_g.pref_ailevelName, (int)CPUAILevel.Medium);
	}
}
