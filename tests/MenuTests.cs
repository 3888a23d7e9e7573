/*
 * Checks the menu scene. Lock strings are seeded on the first start and kept after that, ticks
 * follow the LevelN flags, and a level click loads its scene after a short delay. Purchases are
 * tested by calling ProcessPurchase through IStoreListener with a Product built in the test,
 * because a button click only prints OnPurchaseFailed. Reward-video fill is toggled with SetNoFill
 * on the mediation handler's ad.
 */
using CompleteProject;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuSeedsLocksOnceAndShowsTicksOfFinishedLevels()
    {
        Play.Start();
        // The first start writes all-zero strings for GirlDress, Cake2 and Cleaning.
        Assert.Equal("000000000000", PlayerPrefs.GetString("GirlDress"));
        Assert.Equal("00000000", PlayerPrefs.GetString("Cake2"));
        Assert.Equal("000000", PlayerPrefs.GetString("Cleaning"));
        Assert.Null(Play.Find("tick3"));

        PlayerPrefs.SetString("Veg", "101000");
        PlayerPrefs.SetInt("Level3", 1);
        PlayerPrefs.SetInt("Level9", 1);
        Play.Do("scene menu");
        // A Veg string set before a reload survives it unchanged and is exposed as VegLock.
        Assert.Equal("101000", PlayerPrefs.GetString("Veg"));
        Assert.Equal("101000", Play.Get<MenuManager>("menu").VegLock);
        // Ticks appear only for levels whose LevelN flag is 1.
        Assert.NotNull(Play.Find("tick3"));
        Assert.NotNull(Play.Find("tick9"));
        Assert.Null(Play.Find("tick1"));
    }

    [Fact]
    public void LevelButtonClicksThenLoadsItsScene()
    {
        Play.Start();
        Play.Do("click veg-shop");
        Assert.True(Play.Get<AudioSource>("clickSnd").isPlaying);
        // The click sound plays at once. The scene is still menu at 0.2 s and has become veg-shop
        // by 0.35 s, and CG_MediationHandler carries over into it.
        Play.Do("wait 0.2");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Play.Do("wait 0.15");
        Assert.Equal("veg-shop", SceneManager.GetActiveScene().name);
        Assert.NotNull(Play.Find("basket"));
        Assert.Null(Play.Find("menu"));
        Assert.NotNull(Play.Find("CG_MediationHandler"));
    }

    [Fact]
    public void PurchaseIsUnpaidUnlessCompleted()
    {
        Play.Start();
        string said = Play.Do("click removeAdsBtn", "click unlockAllBtn");
        Assert.Contains("OnPurchaseFailed", said);
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_NOADS"));
        Assert.Equal(0, PlayerPrefs.GetInt("GAME_UNLOCK"));
        Assert.NotNull(Play.Find("removeAdsBtn"));
        Assert.NotNull(Play.Find("unlockAllBtn"));

        // The store listener is called directly, through the interface, to simulate a completed
        // purchase.
        IStoreListener store = Play.Get<Purchaser>("shop");
        store.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.PRODUCT_NOADS, ProductType.NonConsumable)));
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_NOADS"));
        Assert.Equal("Ads Removed Successfully for 7 Days.", Play.Get<Text>("info0").text);
        Assert.Null(Play.Find("removeAdsBtn"));
        Assert.NotNull(Play.Find("okBtn0"));

        store.ProcessPurchase(new PurchaseEventArgs(new Product(Purchaser.PRODUCT_UNLOCK, ProductType.NonConsumable)));
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_UNLOCK"));
        Assert.Null(Play.Find("unlockAllBtn"));

        // After a reload the flags are read again, so both buttons stay hidden.
        Play.Do("scene menu");
        Assert.Null(Play.Find("removeAdsBtn"));
        Assert.Null(Play.Find("unlockAllBtn"));
    }

    [Fact]
    public void ClickRightAfterRestartReachesTheReloadedScene()
    {
        Play.Start("can");
        // homeBtn is clicked in the same Do call as restartBtn, with no wait between them.
        Play.Do("click restartBtn", "click homeBtn", "wait 0.5");
        Assert.NotNull(Play.Find("menu"));
    }

    [Fact]
    public void MoreButtonAsksThePanelToShow()
    {
        Play.Start();
        Assert.Contains("more-games panel was asked to show", Play.Do("click moreBtn"));
    }

    [Fact]
    public void RewardVideoRunsItsCallbackOnlyWhenAnAdWasReadyAndShown()
    {
        Play.Start();
        var ads = CG_MediationHandler.Instance.rewardBasedVideo;
        Assert.True(ads.IsLoaded());
        int rewards = 0;
        ads.SetNoFill(true);
        // With no fill, no reward is given and the ad is left unloaded.
        VideoAdHandler.Instance.ShowRewardVideo(() => rewards++);
        Assert.Equal(0, rewards);
        Assert.False(ads.IsLoaded());

        ads.SetNoFill(false);
        // With fill back on, the first call gives no reward but leaves an ad loaded. The next call
        // rewards once, and an ad is loaded again afterwards.
        VideoAdHandler.Instance.ShowRewardVideo(() => rewards++);
        Assert.Equal(0, rewards);
        Assert.True(ads.IsLoaded());
        VideoAdHandler.Instance.ShowRewardVideo(() => rewards++);
        Assert.Equal(1, rewards);
        Assert.True(ads.IsLoaded());
    }
}
