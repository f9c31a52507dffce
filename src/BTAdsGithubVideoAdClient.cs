/*
 * Serves video ads from a JSON config fetched by URL and kept in persistent storage. The config is
 * downloaded again when the local copy is missing, empty or more than 12 hours old. One ready
 * content is picked by priority, install status and show limits, and every placement handed out
 * carries that same content. Its image and video are downloaded into cache storage. BTAds'
 * one-second tick drives two countdowns that retry the config and media downloads. Show events
 * become ShowAdsRecord rows in SQL, and those rows feed the interval and count limits, so
 * BTAds.InitBTAds must run before construction.
 */
using UnityEngine;
using System;
using System.IO;
using SimpleSQL;
using RalveLia;

[Serializable]
class GithubVideoPlacement : VideoAdPlacement
{
    /// <summary>
    /// Both values are read by GetTimeSpanFromString. IntervalLimit is a minimum gap since the last
    /// show, such as 30m. Limit is count/window, such as 3/1d.
    /// </summary>
    public string IntervalLimit;
    public string Limit;
}

[Serializable]
class GithubVideoAdContent : VideoAdContent
{
    public string Limit;
    public string IntervalLimit;

    /// <summary>
    /// When several contents are showable, the higher Priority wins, and on a tie the earlier one
    /// in the array stays.
    /// </summary>
    public int Priority;
    public string ImageUrl;
    public string VideoUrl;
}

[Serializable]
class AdsConfig
{
    public int ConfigVersion = 0;
    public GithubVideoAdContent[] VideoAdContents = new GithubVideoAdContent[0];
    public GithubVideoPlacement[] Placements = new GithubVideoPlacement[0];
}

public class BTAdsGithubVideoAdClient : IBTAdsProvider
{
    const int PREFERRED_RECORDS_LIMIT = 200;

    BTFileManager FileManager { get { return BTFileManager.Instance; } }

    string AdsJsonLocalPath
    {
        get { return FileManager.GetFilePathOfUrl(BTAdsJsonUrl, "json", BTFileStorageType.Persistent); }
    }

    public string BTAdsJsonUrl { get; set; }

    /// <summary>
    /// Stays null until a config is parsed; until then GetPlacement returns null for every id.
    /// </summary>
    AdsConfig adsConfig;
    /// <summary>
    /// The content picked by PrepareReadyAdContent and shared by all placements; null when none is
    /// showable.
    /// </summary>
    GithubVideoAdContent readyVideoAdContent;
    /// <summary>
    /// A row started at OnAdWillStart, marked at OnOpenAd and stored at OnCloseAd.
    /// </summary>
    ShowAdsRecord showingAdRecord;

    /// <summary>
    /// Countdowns in seconds driven by OnOneSecTicking. -1 means idle, 0 means act on the next
    /// tick, and a positive value drops by one per tick.
    /// </summary>
    int retryLoadAdsAfterSec = -1;
    int retryLoadReadyAdContentAfterSec = -1;

    public BTAdsGithubVideoAdClient (string btadsJsonUrl, int configVersion)
    {
        this.BTAdsJsonUrl = btadsJsonUrl;
        // If Init throws, for example because BTAds was not initialized, the exception is only
        // logged and the client stays without a config.
        try
        {
            Init();
        }
        catch (Exception e){
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Searches placements linearly by PlacementId. The match is given the current ready content
    /// before it is returned, so its GetAdContent reflects the latest pick.
    /// </summary>
    public override BTAdsPlacement GetPlacement(string placementId)
    {
        if (adsConfig != null)
        {
            foreach(GithubVideoPlacement placement in adsConfig.Placements)
            {
                if (placement.PlacementId == placementId)
                {
                    placement.AdContent = readyVideoAdContent;
                    return placement;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True only when the placement exists, is under its own limits, and the ready content's image
    /// and video files are both on disk.
    /// </summary>
    public override bool IsAdLoaded(string placementId)
    {
        GithubVideoPlacement placement = GetPlacement(placementId) as GithubVideoPlacement;
        if (placement != null && SuitForShow(placement))
        {
            return readyVideoAdContent !=null && CheckAdContentLoaded(readyVideoAdContent);
        }
        return false;
    }

    bool CheckAdContentLoaded(GithubVideoAdContent adContent)
    {
        return (adContent != null && File.Exists(adContent.ImageLocalUrl) && File.Exists(adContent.VideoLocalUrl));
    }

    /// <summary>
    /// Starts the media download only when a content is chosen but not yet on disk; otherwise no
    /// event is raised. The outcome is reported as OnPlacementFileLoaded or
    /// OnLoadPlacementFileFailed, with State set to AdVideo.
    /// </summary>
    public override void LoadPlacement(string placementId)
    {
        var placement = GetPlacement(placementId);
        if (placement != null && readyVideoAdContent != null && !CheckAdContentLoaded(readyVideoAdContent))
        {
            LoadVideoAdContent(readyVideoAdContent, 0, (suc)=> {
                this.RaiseBTAdsEvent(new BTAdsEventArgs
                {
                    AdsEventType = suc ? BTAdsEventArgs.EventType.OnPlacementFileLoaded : BTAdsEventArgs.EventType.OnLoadPlacementFileFailed,
                    Placement = placement,
                    State = "AdVideo"
                });
            });
        }
    }

    #region private
    /// <summary>
    /// Resets the countdowns, hooks the tick and this provider's own events, and creates the record
    /// table before LoadAdsConfig, whose parse leads to limit queries on that table.
    /// </summary>
    public void Init()
    {
        retryLoadAdsAfterSec = -1;
        retryLoadReadyAdContentAfterSec = -1;

        BTAds.Instance.OnOneSecTicking += OnOneSecTicking;
        OnBTAdsEvent += OnBTAds;

        InitDB();

        LoadAdsConfig();
    }

    void InitDB()
    {
        RalveLia.BTServiceDBManager.EnableDB();
        RalveLia.BTServiceDBManager.SimpleSQLManager.CreateTable<ShowAdsRecord>();
    }

    void AddShowAdsRecord(ShowAdsRecord record)
    {
        long changedCount;
        RalveLia.BTServiceDBManager.SimpleSQLManager.Insert(record, typeof(ShowAdsRecord), out changedCount);
    }

    /// <summary>
    /// Downloads the image, then the video, into cache without overwriting. A failure at either
    /// step restarts from the image with retry + 1. Attempts run with retry 0, 1 and 2, so after
    /// three failures completion receives false. The completion is optional, and the timer path
    /// passes none.
    /// </summary>
    void LoadVideoAdContent(GithubVideoAdContent adContent, int retry = 0, Action<bool> completion = null)
    {
        if (retry == 3)
        {
            completion?.Invoke(false);
            return;
        }

        DownloadStorageFile(adContent.ImageUrl, BTFileStorageType.Cache, false, (suc, srcUrl, dest)=>
        {
            if (suc)
            {
                adContent.ImageLocalUrl = dest;
                DownloadStorageFile(adContent.VideoUrl, BTFileStorageType.Cache, false, (suc2, srcUrl2, dest2) =>
                {
                    if (suc2)
                    {
                        adContent.VideoLocalUrl = dest2;
                        completion?.Invoke(true);
                    }
                    else
                    {
                        LoadVideoAdContent(adContent, retry + 1, completion);
                    }
                });
            }
            else
            {
                LoadVideoAdContent(adContent, retry + 1, completion);
            }
        });
    }

    void DownloadStorageFile(string srcUrl, BTFileStorageType storageType, bool overrideFile, Action<bool, string, string> callback)
    {
        FileManager.DownloadFileOfUrl(srcUrl, BTFileManager.GetFileTypeOfUrl(srcUrl), storageType, overrideFile, callback);
    }

    /// <summary>
    /// Keeps the show history. OnAdWillStart opens a record stamped with the current ticks,
    /// OnOpenAd marks it opened, and OnCloseAd stores it and picks the ready content again, so a
    /// limit just reached takes effect.
    /// </summary>
    void OnBTAds(object sender, BTAdsEventArgs args)
    {
        switch (args.AdsEventType)
        {
            case BTAdsEventArgs.EventType.OnAdWillStart:
                {
                     showingAdRecord = new ShowAdsRecord
                    {
                        PId = args.Placement.PlacementId,
                        AdCId = args.Placement.GetAdContent().ContentId,
                        Opened = false,
                        Tk = DateTime.Now.Ticks
                    };
                }
                break;
            case BTAdsEventArgs.EventType.OnOpenAd:
                {
                    showingAdRecord.Opened = true;
                }
                break;
            case BTAdsEventArgs.EventType.OnCloseAd:
                {
                    AddShowAdsRecord(showingAdRecord);
                    PrepareReadyAdContent();
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region Ads Json
    /// <summary>
    /// A non-empty local copy is parsed at once, and an empty one triggers a download instead.
    /// Separately, a missing file or one last written more than 12 hours ago triggers a download,
    /// which is parsed again when it arrives.
    /// </summary>
    void LoadAdsConfig()
    {
        FileInfo info = new FileInfo(AdsJsonLocalPath);
        if (info.Exists)
        {
            var text = File.ReadAllText(AdsJsonLocalPath);
            if (string.IsNullOrEmpty(text))
            {
                DownloadAdsConfig();
            }
            else
            {
               ParseAdsConfig(text);
            }
        }
        // Example: a file written 13 hours ago is parsed now and also downloaded fresh.
        if (!info.Exists || info.LastWriteTime + TimeSpan.FromHours(12) < DateTime.Now)
        {
            DownloadAdsConfig();
        }
    }

    /// <summary>
    /// Overwrites the persistent copy. An empty body or a failed download sets the countdown to 30.
    /// It reaches 0 after 30 ticks and downloads on the 31st, about 31 seconds later.
    /// </summary>
    void DownloadAdsConfig()
    {
        this.DownloadStorageFile(BTAdsJsonUrl, BTFileStorageType.Persistent, true, (bool suc, string src, string dl) =>
        {
            if (suc)
            {
                var text = File.ReadAllText(AdsJsonLocalPath);
                if (string.IsNullOrEmpty(text))
                {
                    RetryDownloadAdsConfig(30);
                    return;
                }
                ParseAdsConfig(text);
            }
            else
            {
                RetryDownloadAdsConfig(30);
            }
        });
    }

    void RetryDownloadAdsConfig(int sec)
    {
        retryLoadAdsAfterSec = sec;
    }

    #endregion

    #region Timer
    /// <summary>
    /// Each counter counts down first. On the tick where it reads 0 it resets to -1 and then acts,
    /// so each scheduling runs its action once.
    /// </summary>
    void OnOneSecTicking()
    {
        if (retryLoadAdsAfterSec > 0)
        {
            retryLoadAdsAfterSec--;
        }
        else if (retryLoadAdsAfterSec == 0)
        {
            retryLoadAdsAfterSec = -1;
            UnityEngine.Debug.Log("BTAds: Retry Download Ads Config");
            DownloadAdsConfig();
        }

        if (retryLoadReadyAdContentAfterSec > 0)
        {
            retryLoadReadyAdContentAfterSec--;
        }
        else if (retryLoadReadyAdContentAfterSec == 0)
        {
            retryLoadReadyAdContentAfterSec = -1;
            // This media retry passes no completion and does not reschedule itself; the three
            // attempts inside LoadVideoAdContent are its only retries.
            if (readyVideoAdContent != null)
            {
                UnityEngine.Debug.Log("BTAds: Retry Load Ready Video Ad Content");
                LoadVideoAdContent(readyVideoAdContent);
            }
        }
    }
    #endregion

    /// <summary>
    /// Every parse picks the ready content again, so a refreshed config replaces the previous
    /// choice.
    /// </summary>
    void ParseAdsConfig(string json)
    {
        this.adsConfig = BTJsonUtil.DeserializeAs<AdsConfig>(json);
        PrepareReadyAdContent();
    }

    /// <summary>
    /// Each call chooses again among the contents that are not limited, so a content that has
    /// reached its limit gives way to the next one.
    /// </summary>
    void PrepareReadyAdContent()
    {
        if (adsConfig == null || adsConfig.VideoAdContents == null) { return; }
        // Cleared before the loop because SuitForShow compares against it. The first showable
        // content is taken, and a later one replaces it only with a strictly higher Priority.
        readyVideoAdContent = null;
        foreach (var adContent in adsConfig.VideoAdContents)
        {
            if (!string.IsNullOrEmpty(adContent.VideoUrl))
            {
                // Local cache paths are derived from each URL here, before SuitForShow and
                // CheckAdContentLoaded use them.
                adContent.VideoLocalUrl = FileManager.GetFilePathOfUrl(adContent.VideoUrl, BTFileManager.GetFileTypeOfUrl(adContent.VideoUrl), BTFileStorageType.Cache);
            }
            if (!string.IsNullOrEmpty(adContent.ImageUrl))
            {
                adContent.ImageLocalUrl = FileManager.GetFilePathOfUrl(adContent.ImageUrl, BTFileManager.GetFileTypeOfUrl(adContent.ImageUrl), BTFileStorageType.Cache);
            }
            if (SuitForShow(adContent))
            {
                readyVideoAdContent = adContent;
            }
        }
        // A content that is picked but not on disk sets the media countdown to 0, so the next tick
        // starts its download.
        if (readyVideoAdContent != null && !CheckAdContentLoaded(readyVideoAdContent))
        {
            retryLoadReadyAdContentAfterSec = 0;
        }
    }

    #region limits

    /// <summary>
    /// A placement is judged only by its own interval and count limits.
    /// </summary>
    bool SuitForShow(GithubVideoPlacement placement)
    {
        return !IsPlacementLimited(placement);
    }

    /// <summary>
    /// A content is showable only when it does not advertise this app itself, is under its limits,
    /// outranks the current pick, names a non-empty Android package, and that package is not
    /// installed on the device.
    /// </summary>
    bool SuitForShow(GithubVideoAdContent content)
    {
        if (Application.identifier == content.Link.AndroidPackageId || IsAdContentLimited(content))
        {
            return false;
        }

        if (readyVideoAdContent == null || readyVideoAdContent.Priority < content.Priority)
        {
            if (!string.IsNullOrEmpty(content.Link.AndroidPackageId))
            {
                if (!AppInstallStatus.IsAndroidAppInstalled(content.Link.AndroidPackageId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Interval check: the content is limited while the last show's ticks plus the interval lie
    /// after now. For example, a show 10 minutes ago with 30m is still limited. Count check: 3/1d
    /// parses to a maximum of 3 and a 1-day window, and 3 or more rows with Tk strictly inside the
    /// last day mean limited.
    /// </summary>
    bool IsAdContentLimited(GithubVideoAdContent content)
	{
		if(!string.IsNullOrEmpty(content.IntervalLimit))
		{
			var lastRecord = GetLastAdContentRecord(content.ContentId);
			if(lastRecord.Tk != 0)
			{
				if(lastRecord.Tk + GetTimeSpanFromString(content.IntervalLimit).Ticks > DateTime.Now.Ticks)
				{
					return true;
				}
			}
		}
		if(!string.IsNullOrEmpty(content.Limit))
		{
			var limitArr = content.Limit.Split("/".ToCharArray());
			var maxNum = Int32.Parse(limitArr[0]);
			var duration = GetTimeSpanFromString(limitArr[1]);
			var showTimes = GetAdContentShowTimesIn(content.ContentId,DateTime.Now - duration, DateTime.Now);
			return showTimes >= maxNum;
		}
		else
		{
			return false;
		}
    }

    /// <summary>
    /// Counts the content's rows whose Tk lies strictly between the two bounds, compared as
    /// DateTime ticks.
    /// </summary>
    int GetAdContentShowTimesIn(string contentId, DateTime start, DateTime end)
    {
        var records = RalveLia.BTServiceDBManager.SimpleSQLManager.Query<ShowAdsRecord>("select * from ShowAdsRecord where AdCId = ? and Tk > ? and Tk < ?", new object[]
        {
            contentId, start.Ticks, end.Ticks
        });
        return records.Count;
    }

    /// <summary>
    /// Returns the newest row for the content, ordered by Tk descending.
    /// </summary>
    ShowAdsRecord GetLastAdContentRecord(string contentId)
    {
        bool recordFound = false;
        var record = RalveLia.BTServiceDBManager.SimpleSQLManager.QueryFirstRecord<ShowAdsRecord>(out recordFound, "select * from ShowAdsRecord where AdCId = ? order by Tk desc", new object[]{ contentId});
        // Tk set to 0 stands for no shows yet.
        return recordFound ? record : new ShowAdsRecord{Tk = 0};
    }

    /// <summary>
    /// Same count as GetAdContentShowTimesIn, but rows are matched by PId.
    /// </summary>
    int GetPlacementShowTimesIn(string placementId, DateTime start, DateTime end)
    {
        var records = RalveLia.BTServiceDBManager.SimpleSQLManager.Query<ShowAdsRecord>("select * from ShowAdsRecord where PId = ? and Tk > ? and Tk < ?", new object[]
        {
            placementId, start.Ticks, end.Ticks
        });
        return records.Count;
    }

    /// <summary>
    /// Newest row for the placement; a Tk of 0 means it was never shown.
    /// </summary>
    ShowAdsRecord GetLastPlacementRecord(string placementId)
    {
        bool recordFound = false;
        var record = RalveLia.BTServiceDBManager.SimpleSQLManager.QueryFirstRecord<ShowAdsRecord>(out recordFound, "select * from ShowAdsRecord where PId = ? order by Tk desc", new object[] { placementId });
        return recordFound ? record : new ShowAdsRecord { Tk = 0 };
    }

    /// <summary>
    /// Uses the same interval and count rules as IsAdContentLimited, applied to placement rows.
    /// </summary>
    bool IsPlacementLimited(GithubVideoPlacement placement)
    {
		if(!string.IsNullOrEmpty(placement.IntervalLimit))
		{
			var lastRecord = GetLastPlacementRecord(placement.PlacementId);
			if(lastRecord.Tk != 0)
			{
				if(lastRecord.Tk + GetTimeSpanFromString(placement.IntervalLimit).Ticks > DateTime.Now.Ticks)
				{
					return true;
				}
			}
		}
		if(!string.IsNullOrEmpty(placement.Limit))
		{
			var limitArr = placement.Limit.Split("/".ToCharArray());
			var maxNum = Int32.Parse(limitArr[0]);
			var duration = GetTimeSpanFromString(limitArr[1]);
			var showTimes = GetPlacementShowTimesIn(placement.PlacementId,DateTime.Now - duration, DateTime.Now);
			return showTimes >= maxNum;
		}
		else
		{
			return false;
		}
    }
	/// <summary>
	/// Parses a number followed by one unit suffix: s, m, h, d, or t for raw ticks. For example,
	/// 90s is 90 seconds and 2d is two days. Any other suffix gives TimeSpan.Zero, which stops an
	/// interval from limiting and shrinks a count window to almost nothing.
	/// </summary>
	private static TimeSpan GetTimeSpanFromString(string formattedTimeSpanString)
	{
		if(formattedTimeSpanString.EndsWith("s"))
		{
			return TimeSpan.FromSeconds(Int32.Parse(formattedTimeSpanString.TrimEnd("s".ToCharArray())));
		}
		else if(formattedTimeSpanString.EndsWith("m"))
		{
			return TimeSpan.FromMinutes(Int32.Parse(formattedTimeSpanString.TrimEnd("m".ToCharArray())));
		}
		else if(formattedTimeSpanString.EndsWith("h"))
		{
			return TimeSpan.FromHours(Int32.Parse(formattedTimeSpanString.TrimEnd("h".ToCharArray())));
		}
		else if(formattedTimeSpanString.EndsWith("d"))
		{
			return TimeSpan.FromDays(Int32.Parse(formattedTimeSpanString.TrimEnd("d".ToCharArray())));
		}
		else if(formattedTimeSpanString.EndsWith("t"))
		{
			return TimeSpan.FromTicks(Int64.Parse(formattedTimeSpanString.TrimEnd("t".ToCharArray())));
		}
		else
		{
			return TimeSpan.Zero;
		}
	}
    #endregion
}
