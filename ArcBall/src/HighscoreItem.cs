/*
 * Plain high score records: a nickname and an unsigned point count, plus a date and device id for
 * entries fetched online.
 */
using UnityEngine;

public class HighscoreItem
{
    public string nick;
    public uint points;

    public HighscoreItem(string inNick, uint inPoints) {
        nick = inNick;
        points = inPoints;
    }
}

public class HighscoreOnlineItem : HighscoreItem {
    public string deviceID = string.Empty;
    public string date = string.Empty;

    public HighscoreOnlineItem(string inNick, uint inPoints) : base(inNick, inPoints)
    {
    }
}
