using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Ad mediation: one instance, kept across scenes, that loads and shows the rewarded video.
/// </summary>
public class CG_MediationHandler : MonoBehaviour
{
    public static CG_MediationHandler Instance;
    public RewardBasedVideoAd rewardBasedVideo;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest());
    }

    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
