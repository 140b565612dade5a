// Stand-in for ArcBall's online highscore server, which can't be had here: a small HTTP server on
// 127.0.0.1 answering the two addresses the game uses. Its port and key are settings
// (HIGHSCORE_SERVER_PORT, HIGHSCORE_SERVER_KEY); scores are kept in memory while it runs.
//   postHighscore.php  form name, score, hash, device_id, date: kept when hash is the MD5 of
//                      name + score + key (lower-case hex); answers "done", else an error text.
//   getHighscore.php?limit=N  the kept scores, best first, "name;score;date;device_id" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class HighscoreServer
{
	readonly HttpListener listener = new HttpListener();
	readonly string key;
	readonly List<string[]> scores = new List<string[]>();

	public HighscoreServer(int port, string key)
	{
		this.key = key;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static int Main()
	{
		string port = Environment.GetEnvironmentVariable("HIGHSCORE_SERVER_PORT");
		string key = Environment.GetEnvironmentVariable("HIGHSCORE_SERVER_KEY");
		if (port == null || key == null)
		{
			Console.Error.WriteLine("Set HIGHSCORE_SERVER_PORT and HIGHSCORE_SERVER_KEY.");
			return 1;
		}
		new HighscoreServer(int.Parse(port), key);
		Console.WriteLine("Highscore server on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			string answer;
			string page = context.Request.Url.AbsolutePath;
			if (page.EndsWith("/postHighscore.php") && context.Request.HttpMethod == "POST")
				answer = Post(new StreamReader(context.Request.InputStream).ReadToEnd());
			else if (page.EndsWith("/getHighscore.php"))
				answer = Get(int.Parse(context.Request.QueryString["limit"] ?? "10"));
			else
			{
				context.Response.StatusCode = 404;
				answer = "Not found";
			}
			var body = Encoding.UTF8.GetBytes(answer);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	string Post(string form)
	{
		var fields = form.Split('&').Select(f => f.Split('=')).ToDictionary(f => WebUtility.UrlDecode(f[0]), f => f.Length > 1 ? WebUtility.UrlDecode(f[1]) : "");
		string name, score, hash, deviceId, date;
		if (!fields.TryGetValue("name", out name) || !fields.TryGetValue("score", out score) || !fields.TryGetValue("hash", out hash)
			|| !fields.TryGetValue("device_id", out deviceId) || !fields.TryGetValue("date", out date))
			return "Missing field";
		int points;
		if (!int.TryParse(score, out points))
			return "Score is not a number";
		string expected = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(name + score + key))).ToLowerInvariant();
		if (hash != expected)
			return "Wrong hash";
		lock (scores)
			scores.Add(new[] { name, score, date, deviceId });
		return "done";
	}

	string Get(int limit)
	{
		lock (scores)
			return string.Concat(scores.OrderByDescending(s => int.Parse(s[1])).Take(limit).Select(s => string.Join(";", s) + "\n"));
	}
}
