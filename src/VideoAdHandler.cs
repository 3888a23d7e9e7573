/*
 * Shows rewarded video ads through CG_MediationHandler. Instance points to the latest awakened
 * handler, which survives scene loads, while the callbacks are static. Showing stores the
 * callbacks and subscribes the reward and close handlers. The reward handler runs the success
 * callback and clears all callbacks, and the close handler unsubscribes both handlers and requests
 * the next video.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class VideoAdHandler : MonoBehaviour
{

    public static VideoAdHandler Instance;
    static System.Action callBack;
    static System.Action failedCallback;
    static System.Action startCallback;
    
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// If no video is loaded, a load is requested and cb is dropped without being called.
    /// </summary>
    public void ShowRewardVideo(System.Action cb)
    {
        if (IsRewardedVideoAvailable() == true)
        {
            ShowRewardVideo(cb, null, null);
        }
        else
        {
CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    public void ShowRewardVideo(System.Action onComplete, System.Action onFail, System.Action onStart = null)
    {
        if (IsRewardedVideoAvailable() == true)
        {
            callBack = onComplete;
            failedCallback = onFail;
            
            // Both handlers stay subscribed until OnVideoClosed removes them, so each show adds
            // exactly one subscription of each.
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;
            CG_MediationHandler.Instance.ShowRewardBasedVideo();

            if (onStart != null)
                startCallback = onStart;
        }
        else
        {
CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    void OnVideoClosed(object sender, System.EventArgs args)
    {
        // Unsubscribing here keeps the handlers from stacking and firing twice on the next show.
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
        CG_MediationHandler.Instance.RequestRewardBasedVideo();
        print("VideAdhandler: -OnVideoCompleted");
    }

    void OnStartCallback(string value)
    {
        if (startCallback != null)
        {
            startCallback();
        }

        startCallback = null;
    }

    void OnVideoCompleted(object sender, Reward args)
    {
        if (callBack != null)
        {
            callBack();
        }
        
        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    void OnVideoFailed(string name)
    {
        if (failedCallback != null)
        {
            failedCallback();
        }

        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    public bool IsRewardedVideoAvailable()
    {
        // Reports false when no CG_MediationHandler instance exists, so the show methods then take
        // the request branch.
        bool ret = false;

        if (CG_MediationHandler.Instance != null)
        {
            ret = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded();
        }
        
        return ret;
    }
}
