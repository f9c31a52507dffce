/*
 * Sets a static Instance that holds the leaderboard prefab, then destroys its own object in Awake.
 * Start marks the no-ad version when the current time is earlier than the time parsed from
 * noAdVersionLimitDateString.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class Game4399 : MonoBehaviour {

    public static Game4399 Instance { get; private set; }

    public GameObject leaderBoardPrefab;


    public Canvas panelRootCanvas;

    public string noAdVersionLimitDateString;

    DateTime noAdVersionLimit
    {
        get
        {
            // An empty string gives DateTime.MinValue, so the no-ad check never passes. Otherwise
            // the text is parsed on every read, and a bad format makes DateTime.Parse throw.
            if(string.IsNullOrEmpty(noAdVersionLimitDateString))
            {
                return DateTime.MinValue;
            }
            return DateTime.Parse(noAdVersionLimitDateString);
        }
    }

    void Awake()
    {
        Instance = this;
        //auto destroy this script in non4399 Platform
        Destroy(gameObject);
    }

    void Start()
    {
        if(DateTime.Now < noAdVersionLimit)
        {
            AdManager.IsNoAdVersion = true;
        }
    }
}
