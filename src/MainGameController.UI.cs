using com.soul.rate;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AnalyticsResult = UnityEngine.Analytics.AnalyticsResult;

public partial class MainGameController
{
}
