/*
 * Posts two scores through HighscoresWebsite to a HighscoreServer on a free local port, reads them
 * back best first, then checks that a second server built with a different key refuses both a post
 * and a read. WebsiteOnServer sets ARCBALL_HIGHSCORES_HOST before it constructs the website, so
 * each website is built after its own server's address is set. The requests finish asynchronously,
 * so results are observed through the game's log and the OnScoresRecievedEvent callback while
 * RunUntil pumps frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class HighscoresWebsiteTests
{
	static HighscoresWebsite WebsiteOnServer(string key, out HighscoreServer server)
	{
		// Port 0 makes the system pick a free port; the listener is stopped at once so
		// HighscoreServer can take that port.
		var socket = new TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		int port = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		server = new HighscoreServer(port, key);
		Environment.SetEnvironmentVariable("ARCBALL_HIGHSCORES_HOST", "http://127.0.0.1:" + port);
		return new HighscoresWebsite();
	}

	static void RunUntil(Func<bool> condition)
	{
		// At most 1000 frames with a 5 ms sleep each, so real time passes between frames for the
		// requests to complete.
		for (int frame = 0; frame < 1000 && !condition(); frame++)
		{
			EngineHost.Frame();
			System.Threading.Thread.Sleep(5);
		}
		Assert.True(condition());
	}

	static int Count(System.IO.StringWriter log, string text)
	{
		// Counts matching lines, so the same message logged twice counts as 2.
		return log.ToString().Split('\n').Count(l => l.Contains(text));
	}

	[Fact]
	public void PostedScoresComeBackBestFirstAndAWrongHashIsRefused()
	{
		var log = Game.Start();
		Game.Run("wait 0.1");
		HighscoreServer server, otherServer = null;
		var website = WebsiteOnServer("SECRET_KEY_PLACEHOLDER", out server);
		try
		{
			website.PostScore("Ann", 900);
			website.PostScore("Bob", 2700);
			RunUntil(() => Count(log, "Online score posted.") == 2);
			List<HighscoreOnlineItem> received = null;
			website.OnScoresRecievedEvent = items => received = items;
			website.GetScores();
			RunUntil(() => received != null);
			Assert.Equal(new[] { "Bob 2700", "Ann 900" }, received.Select(h => h.nick + " " + h.points));
			Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), received[0].date);
			Assert.Equal(PlayerPrefs.GetString(_g.pref_deviceID), received[0].deviceID);

			var refused = WebsiteOnServer("ANOTHER_KEY", out otherServer);
			refused.PostScore("Eve", 9999);
			RunUntil(() => log.ToString().Contains("There was an error getting the high score: Wrong hash"));
			received = null;
			refused.OnScoresRecievedEvent = items => received = items;
			refused.GetScores();
			// The count is 2 because the refused post already logged one line with this prefix;
			// the read adds the second and never calls the callback.
			RunUntil(() => Count(log, "There was an error getting the high score: ") == 2);
			Assert.Null(received);
		}
		finally
		{
			server.Stop();
			if (otherServer != null)
				otherServer.Stop();
		}
	}
}
