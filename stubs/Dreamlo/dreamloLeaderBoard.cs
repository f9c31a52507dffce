// Stand-in for the dreamlo leaderboard component (dreamloLeaderBoard) and the dreamlo web service behind it:
// no network here; each board (publicCode) keeps its scores in a JSON file under Application.persistentDataPath,
// dated as the service dates them (US month/day order).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public string publicCode = "";
    public string leaderboardName = "";

    [Serializable]
    public struct Score
    {
        public string playerName;
        public int score;
        public int seconds;
        public string shortText;
        public string dateString;
    }

    [NonSerialized] List<Score> loaded;
    /// <summary>Set by the host or a test: the service cannot be reached, so a load gets no scores.</summary>
    [NonSerialized] public bool offline;

    string StorePath { get { return Path.Combine(Application.persistentDataPath, "dreamlo", publicCode + ".json"); } }

    List<Score> ReadStore()
    {
        return File.Exists(StorePath) ? JsonConvert.DeserializeObject<List<Score>>(File.ReadAllText(StorePath)) : new List<Score>();
    }

    /// <summary>Keeps the best score per playerName, like the service.</summary>
    public void AddScore(string playerName, int totalScore, int totalSeconds, string shortText)
    {
        var scores = ReadStore();
        int i = scores.FindIndex(s => s.playerName == playerName);
        if (i >= 0 && scores[i].score >= totalScore) return;
        var entry = new Score { playerName = playerName, score = totalScore, seconds = totalSeconds, shortText = shortText,
            dateString = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture) };
        if (i >= 0) scores[i] = entry; else scores.Add(entry);
        Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
        File.WriteAllText(StorePath, JsonConvert.SerializeObject(scores));
        if (loaded != null) LoadScores();
    }

    /// <summary>Reads the board's scores; until then ToStringArray and ToScoreArray give null.</summary>
    public void LoadScores()
    {
        loaded = offline ? null : ReadStore().OrderByDescending(s => s.score).ToList();
    }

    public string[] ToStringArray()
    {
        return loaded == null ? null : loaded.Select(s => string.Join("|", s.playerName, s.score, s.seconds, s.shortText, s.dateString)).ToArray();
    }

    /// <summary>The loaded scores, high to low.</summary>
    public Score[] ToScoreArray()
    {
        return loaded == null ? null : loaded.ToArray();
    }
}
