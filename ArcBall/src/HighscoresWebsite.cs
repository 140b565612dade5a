/*
 * Fetches and submits online high scores over HTTP with Unity's WWW class, running each request as
 * a coroutine on UniLib's shared behaviour. GetScores downloads a top-10 list, parses it and
 * passes it to OnScoresRecievedEvent. PostScore sends the name and score with a lowercase MD5 hash
 * of name, score and the key, plus the stored device id and today's date.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class HighscoresWebsite
{
    private const string secretKey = "SECRET_KEY_PLACEHOLDER";
    public Action<List<HighscoreOnlineItem>> OnScoresRecievedEvent;

    private string getHighscoreUrl;
    private string postHighscoreUrl;
    /// <summary>
    /// The base address comes from the ARCBALL_HIGHSCORES_HOST environment variable when it is set,
    /// otherwise from a built-in default.
    /// </summary>
    private string host = Environment.GetEnvironmentVariable("ARCBALL_HIGHSCORES_HOST") ?? "http://highscores.example";

    public HighscoresWebsite()
    {
        postHighscoreUrl = host + "/utilities/arcball/HighscoresServerSide_v1_0/postHighscore.php";
        getHighscoreUrl = host + "/utilities/arcball/HighscoresServerSide_v1_0/getHighscore.php?limit=10";
    }

    public void GetScores() {
        UniLib.Main.behaviour.StartCoroutine(GetScoreCoroutine());
    }

    public void PostScore(string name, int score) {
        UniLib.Main.behaviour.StartCoroutine(PostScoreCoroutine(name, score));
    }


    private IEnumerator GetScoreCoroutine() {
        WWW www = new WWW(getHighscoreUrl);
        // Yielding the WWW suspends the coroutine until the request completes.
        yield return www;

        // check for errors
        if (www.error != null) {
            Debug.Log(www.error);
            yield return new WaitForEndOfFrame();
        }
        else if (www.text == string.Empty) {
            Debug.Log("There was an error getting the high score: empty answer");
        }
        else {
            // Invoked directly, so a listener must be assigned before GetScores is called.
            OnScoresRecievedEvent(ParseServerScoresOutput(www.text));
           
        }
    }

    private IEnumerator PostScoreCoroutine(string name, int score) {
        
        // The hash input joins name, score digits and key with no separator.
        string hash = Md5Sum(name + score + secretKey).ToLower();

        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("score", score);
        form.AddField("hash", hash);
        // Sends "NULL" when no device id has been stored.
        form.AddField("device_id", PlayerPrefs.GetString(_g.pref_deviceID, "NULL"));
        form.AddField("date", DateTime.Now.ToString("yyyy-MM-dd"));

        WWW www = new WWW(postHighscoreUrl, form);
        yield return www;

        // check for errors
        if (www.error != null) {
            Debug.Log(www.error);
            yield return new WaitForEndOfFrame();
        }
        else if (www.text != "done") {
            Debug.Log("There was an error getting the high score: " + www.text);
        }
        else {
            Debug.Log("Online score posted.");
        }
    }


    /// <summary>
    /// Each line is name;points;date;deviceId. The loop skips the last element of the split, which
    /// is the empty tail when the reply ends in a newline: "A;120;d;x\n" gives one item. A line
    /// with fewer than four fields, or a non-numeric points field, throws.
    /// </summary>
    private List<HighscoreOnlineItem> ParseServerScoresOutput(string text) {

        Debug.Log("www: " + text);
        List<HighscoreOnlineItem> list = new List<HighscoreOnlineItem>();
        var lines = text.Split('\n');

        for (int i = 0; i < lines.Length - 1; i++) {
            Debug.Log("Tupla:" + lines[i]);
           var tuple = lines[i].Split(';');
           HighscoreOnlineItem item = new HighscoreOnlineItem(tuple[0], UInt32.Parse(tuple[1]));
            item.date = tuple[2];
            item.deviceID = tuple[3];
            list.Add(item);
        }
        return list;
    }

    private string Md5Sum(string input) {

        // Use input string to calculate MD5 hash
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        StringBuilder sb = new StringBuilder();
        // "X2" writes two uppercase hex digits per byte, so the 16-byte digest becomes 32
        // characters.
        for (int i = 0; i < hash.Length; i++) {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
 

}
