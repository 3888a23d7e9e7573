/*
 * Plays the sweet shop and the cleaning shop, then their cash and checkout scenes. Wanted items
 * are read from each manager (panelProps IDs, arr3), and basket contents are counted as active
 * objects with a name prefix. The cleaning tests first unlock the six locked shelf items with
 * UnlockByAds. Every cleaning test runs Tray before waiting for visitors. Prices and payment go
 * through VegTests.ScannedPrice and VegTests.Pay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// The current customer's wants, as the ItemManager.myID of each panel prop.
    /// </summary>
    static int[] Wanted() { return Play.Get<SweetCollectManager>("sweet-shop").panelProps.Select(p => p.GetComponent<ItemManager>().myID).ToArray(); }

    /// <summary>
    /// Only active objects whose name starts with the prefix are counted.
    /// </summary>
    static int InBasket(string prefix) { return Engine.AllObjects().Count(g => g.name.StartsWith(prefix) && g.activeSelf); }

    static string[] Names(Sprite[] sprs) { return sprs.Select(s => s.name).ToArray(); }

    /// <summary>From the menu: the four sweet customers served.</summary>
    static void Sweets()
    {
        Play.Do("click sweet-shop", "wait 2.5");
        for (int c = 0; c < 4; c++)
        {
            foreach (int id in Wanted()) Play.Do("drag sweet" + id + " 400 -250");
            // Customers come 6 s apart, and there is no wait after the fourth.
            if (c < 3) Play.Do("wait 6");
        }
    }

    [Fact]
    public void FourSweetCustomersThenTheLastOnesSweetsGoToTheCash()
    {
        Play.Start();
        Play.Do("click sweet-shop", "wait 2.5");
        for (int c = 0; c < 4; c++)
        {
            foreach (int id in Wanted()) Play.Do("drag sweet" + id + " 400 -250");
            // Each customer ends with exactly four active basketProp objects.
            Assert.Equal(4, InBasket("basketProp"));
            Assert.Equal(c == 3, Play.Find("nextBtn") != null);
            if (c < 3) Play.Do("wait 6");
        }
        // sweetSp holds the last customer's sweets by name and is unchanged 6 s later.
        var last = Names(tempVariable.sweetSp);
        Assert.Equal(Wanted().Select(id => "sweet" + id), last);
        Play.Do("wait 6");
        Assert.Equal(last, Names(tempVariable.sweetSp));
        Play.Do("click nextBtn", "wait 1.5");
        Assert.Equal("cash-sweet", Scene);
        // cash-sweet shows the first three of those sweets as cake0 to cake2.
        Assert.Equal(last.Take(3), Enumerable.Range(0, 3).Select(i => Play.Get<Image>("cake" + i).sprite.name));
    }

    [Fact]
    public void WrongSweetOrFarDropAddsNothing()
    {
        Play.Start("sweet-shop");
        Play.Do("wait 2.5");
        int[] wanted = Wanted();
        // The lowest ID from 0 to 11 that the customer did not ask for.
        int other = Enumerable.Range(0, 12).First(i => !wanted.Contains(i));
        // y -150 misses the basket, so neither drop adds anything.
        Play.Do("drag sweet" + other + " 400 -250", "drag sweet" + wanted[1] + " 400 -150");
        Assert.Equal(0, InBasket("basketProp"));
        Play.Do("drag sweet" + wanted[1] + " 400 -250");
        Assert.Equal(1, InBasket("basketProp"));
        Assert.True(Play.Get<SweetCollectManager>("sweet-shop").panelProps[1].GetComponent<ItemManager>().myPart.activeSelf);
    }

    [Fact]
    public void SweetIsScannedPaidAndBagged()
    {
        Play.Start();
        Sweets();
        Play.Do("click nextBtn", "wait 1.5", "drag tableItem0 100 -100", "wait 0.6");
        Assert.InRange(VegTests.ScannedPrice("Sweet"), 2, 14);
        VegTests.Pay();
        Assert.Equal("checkout-sweet", Scene);
        Assert.Equal(tempVariable.sweetSp[3].name, Play.Get<Image>("cake3").sprite.name);
        Play.Do("drag tableItem0 300 -100");
        Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
        Assert.NotNull(Play.Find("nextBtn"));
    }

    /// <summary>The seven tray items onto their shelf spots.</summary>
    static void Tray()
    {
        // ToList takes all the names once, before any drag runs.
        foreach (var item in Play.Get<CleaningManager>("cleaning-shop").trayItem.Select(t => t.name).ToList())
        {
            var spot = Play.Find("standItem" + item).transform.position;
            // Each tray item goes to the position of the stand spot named standItem plus its own
            // name.
            Play.Do("drag " + item + " " + spot.x + " " + spot.y);
        }
    }

    /// <summary>From the menu: the six locked shelf items unlocked by badge and playBtn, one a visit
    /// since the menu asks for each ad; back in the menu.</summary>
    static void UnlockByAds()
    {
        for (int i = 0; i < 6; i++)
        {
            Play.Do("click cleaning-shop", "wait 0.5");
            Tray();
            // 2.1 s after the tray is done, badge i is clicked and its video watched.
            Play.Do("wait 2.1", "click reward" + i, "click playBtn", "click homeBtn", "wait 0.5");
        }
        Assert.Equal("111111", PlayerPrefs.GetString("Cleaning"));
    }

    static int[] Asked() { return Play.Get<CleaningManager>("cleaning-shop").arr3.ToArray(); }

    static void Visitors()
    {
        Tray();
        for (int v = 0; v < 4; v++)
        {
            // The first visitor comes after 2.1 s, and the rest 4.1 s apart.
            Play.Do("wait " + (v == 0 ? 2.1 : 4.1));
            foreach (int id in Asked()) Play.Do("drag shelfItem" + id + " 400 -250");
        }
    }

    [Fact]
    public void TrayMatchedThenFourVisitorsServed()
    {
        Play.Start();
        UnlockByAds();
        Play.Do("click cleaning-shop", "wait 0.5");
        var m = Play.Get<CleaningManager>("cleaning-shop");
        string first = m.trayItem[0].name;
        Play.Do("drag " + first + " 0 0");
        Assert.NotNull(Play.Find(first));
        // An item dropped at 0,0 stays out, and the stand spot indexed by its numeric name is
        // tinted myColor. Once the tray is done, every spot listed in arr2 takes gColor.
        Assert.Equal(m.myColor, m.standItem[int.Parse(first)].color);
        Tray();
        Assert.All(m.arr2, i => Assert.Equal(m.gColor, m.standItem[i].color));
        Assert.Null(Play.Find("dragI"));
        for (int v = 0; v < 4; v++)
        {
            Play.Do("wait " + (v == 0 ? 2.1 : 4.1));
            int[] asked = Asked();
            Assert.Equal(6, asked.Length);
            // The asked IDs always mirror tempVariable.cleanNo.
            Assert.Equal(asked, tempVariable.cleanNo);
            // The lowest shelf ID from 0 to 18 that was not asked for adds nothing to the basket.
            Play.Do("drag shelfItem" + Enumerable.Range(0, 19).First(i => !asked.Contains(i)) + " 400 -250");
            Assert.Equal(0, InBasket("basketItem"));
            foreach (int id in asked) Play.Do("drag shelfItem" + id + " 400 -250");
            Assert.Equal(6, InBasket("basketItem"));
            Assert.Equal(v == 3, Play.Find("nextBtn") != null);
        }
        Play.Do("click nextBtn", "wait 0.5");
        Assert.Equal("cash-clean", Scene);
    }

    [Fact]
    public void LockedCleaningItemsOpenByRewardOrUnlockAll()
    {
        Play.Start("cleaning-shop");
        Tray();
        Play.Do("wait 2.1");
        // shelfItem13 is held by badge reward1 until its video is watched.
        Assert.Contains("refused", Play.Do("drag shelfItem13 400 -250"));
        Play.Do("click reward1");
        Assert.NotNull(Play.Find("adPop1"));
        Play.Do("click playBtn");
        Assert.Equal("010000", PlayerPrefs.GetString("Cleaning"));
        Assert.Null(Play.Find("reward1"));
        // After watching, shelfItem13 drags freely while shelfItem2 is still refused, and reward0
        // now opens adPop2.
        Assert.DoesNotContain("refused", Play.Do("drag shelfItem13 0 0"));
        Assert.Contains("refused", Play.Do("drag shelfItem2 0 0"));
        Play.Do("click reward0");
        Assert.NotNull(Play.Find("adPop2"));

        // With the unlock flag set and the scene reloaded, shelfItem2 is free and reward0 is gone.
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        Play.Do("scene cleaning-shop");
        Tray();
        Play.Do("wait 2.1");
        Assert.DoesNotContain("refused", Play.Do("drag shelfItem2 0 0"));
        Assert.Null(Play.Find("reward0"));
    }

    [Fact]
    public void CleaningGoodsAreScannedPaidAndBagged()
    {
        Play.Start();
        UnlockByAds();
        Play.Do("click cleaning-shop", "wait 0.5");
        Visitors();
        Play.Do("click nextBtn", "wait 1.5");
        Assert.Equal(tempVariable.cleanSp[0], Play.Get<Image>("tableItem0").sprite);
        var totals = new int[6];
        for (int i = 0; i < 6; i++)
        {
            Play.Do("drag tableItem" + i + " 100 -100", "wait 0.6");
            // rateDisp shows a running total, and each scan adds between 5 and 19.
            totals[i] = int.Parse(Play.Get<Text>("rateDisp").text);
            Assert.InRange(totals[i] - (i == 0 ? 0 : totals[i - 1]), 5, 19);
        }
        Assert.Equal(totals[5], VegTests.ScannedPrice("Clean"));
        VegTests.Pay();
        Assert.Equal("checkout-clean", Scene);
        for (int i = 0; i < 6; i++)
        {
            // Level4 stays 0 until all six items have been bagged.
            Assert.Equal(0, PlayerPrefs.GetInt("Level4"));
            Play.Do("drag tableItem" + i + " 300 -100");
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Level4"));
        Assert.NotNull(Play.Find("nextBtn"));
    }
}
