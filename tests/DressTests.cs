/*
 * Drives the dress-up and cake scenes through Play commands and checks what each drop, badge and
 * done button leaves in the scene and in PlayerPrefs. Dress opens one part and drops one of its
 * items, and Worn reads the sprite on the model's matching part, so most checks compare sprite
 * names. Refusals are read from the text that Play.Do returns. The ad paths are steered with
 * SetNoFill and the GAME_UNLOCK flag. The cake tests walk the scenes in order: cake, cake-box,
 * cash-cake, then checkout-cake.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DressTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Opens part n from panel2 and drops its item i on the model's part.</summary>
    static string Dress(int n, int i)
    {
        // Parts 0 to 2 are reached through panel2Back and parts 3 to 5 through panel2Next, before
        // the part's own button is clicked.
        Play.Do(n < 3 ? "click panel2Back" : "click panel2Next", "click partBtn" + n);
        // The drop target is x 0, y 200 - 80n: part 0 gives 200, part 2 gives 40 and part 5 gives
        // -200. The printed text is returned so callers can look for "refused".
        return Play.Do("drag item" + n + "_" + i + " 0 " + (200 - 80 * n));
    }

    static Sprite Worn(int n) { return Play.Get<Image>("modelPart" + n).sprite; }

    [Fact]
    public void SixPartsDressedThenDone()
    {
        Play.Start();
        Play.Do("click dressup", "wait 0.5");
        for (int n = 0; n < 6; n++)
        {
            // doneBtn must stay hidden until all six parts have been dressed.
            Assert.Null(Play.Find("doneBtn"));
            Dress(n, 0);
            Assert.Equal("dress" + n + "_0", Worn(n).name);
        }
        // Dressing a part that is already worn replaces its sprite with the new item's sprite.
        Dress(2, 2);
        Assert.Equal("dress2_2", Worn(2).name);
        Play.Do("click doneBtn");
        // Finishing stores Level2 = 1, which the menu later shows as tick2.
        Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.NotNull(Play.Find("ad"));
        Assert.Null(Play.Find("doneBtn"));
        Play.Do("click nextBtn", "wait 0.5");
        Assert.Equal("menu", Scene);
        Assert.NotNull(Play.Find("tick2"));
    }

    [Fact]
    public void FarDropChangesNothing()
    {
        Play.Start("dressup");
        Play.Do("click partBtn0");
        // The start position is read before any drop, so the last assert proves that the missed
        // drop put the item back where it began.
        var start = Play.Find("item0_2").transform.position;
        Dress(0, 0);
        // y 100 is not part 0's target of 200, so this drop must change nothing.
        Play.Do("drag item0_2 0 100");
        Assert.Equal("dress0_0", Worn(0).name);
        Assert.Null(Play.Find("modelPart1"));
        // Only the first entry is set, by the one good drop of part 0.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Play.Get<DressupManager>("dressup").finalCheckAry);
        Assert.Equal(start, Play.Find("item0_2").transform.position);
    }

    [Fact]
    public void BadgeLocksItsItemUntilTheVideoIsWatched()
    {
        Play.Start("dressup");
        Play.Do("click partBtn0");
        // Item 1 carries badge "1", and dragging it before the video is watched is refused.
        Assert.Contains("refused", Play.Do("drag item0_1 0 200"));
        Play.Do("click 1");
        Assert.NotNull(Play.Find("adPop1"));
        // The video is loaded because Play.Start turns fill on. Watching it changes the stored
        // GirlDress string and removes the badge.
        Play.Do("click playBtn");
        Assert.Equal("100000000000", PlayerPrefs.GetString("GirlDress"));
        Assert.Null(Play.Find("1"));
        Play.Do("drag item0_1 0 200");
        Assert.Equal("dress0_1", Worn(0).name);

        Play.Do("click p3BtnDown");
        // Item 7, reached after p3BtnDown, is refused while its badge shows.
        Assert.Contains("refused", Play.Do("drag item0_7 0 200"));
        // With no fill, badge 7 opens adPop2 instead and stays in place.
        CG_MediationHandler.Instance.rewardBasedVideo.SetNoFill(true);
        Play.Do("click 7");
        Assert.NotNull(Play.Find("adPop2"));
        Assert.NotNull(Play.Find("7"));
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        // With GAME_UNLOCK set, the part and its page are opened again. Only after that is badge 7
        // gone and the item accepted.
        Play.Do("click partBtn0", "click p3BtnUp", "click p3BtnDown");
        Assert.Null(Play.Find("7"));
        Play.Do("drag item0_7 0 200");
        Assert.Equal("dress0_7", Worn(0).name);
    }

    [Fact]
    public void CakeLayersGoIntoTheBoxAndToppingsOntoTheCake()
    {
        Play.Start();
        Play.Do("click cake", "wait 0.5");
        // In the cake scene, item 0 of part 0 is refused.
        Assert.Contains("refused", Dress(0, 0));
        int[] chosen = { 1, 3, 1, 3 };
        // Layers 0 to 3 take items 1, 3, 1, 3, and the cake-box scene is expected to show exactly
        // these sprites.
        for (int n = 0; n < 4; n++) Dress(n, chosen[n]);
        // Each click on a topping adds one child under toppings. The second child is sized 60 by
        // 60.
        Play.Do("click toppingBtn2", "click toppingBtn2");
        var toppings = Play.Find("toppings").transform;
        Assert.Equal(2, toppings.childCount);
        Assert.Equal("topping2", toppings.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector2(60, 60), toppings.GetChild(1).GetComponent<RectTransform>().sizeDelta);

        Play.Do("click doneBtn", "click nextBtn", "wait 0.5");
        Assert.Equal("cake-box", Scene);
        Assert.Equal(new[] { "cake0_1", "cake1_3", "cake2_1", "cake3_3" }, Enumerable.Range(0, 4).Select(i => Play.Get<Image>("cakeLayer" + i).sprite.name));
        // panel2 only appears after boxBtn is clicked.
        Assert.Null(Play.Find("panel2"));
        Play.Do("click boxBtn");
        Assert.Null(Play.Find("dummyModel"));
        // Box item 1 is badge-locked. Watching its video writes Cake2 and leaves Cake1 untouched.
        Assert.Contains("refused", Dress(0, 1));
        Play.Do("click 1", "click playBtn");
        Assert.Equal("10000000", PlayerPrefs.GetString("Cake2"));
        Assert.Equal("00000000", PlayerPrefs.GetString("Cake1"));
    }

    [Fact]
    public void CakeIsScannedPaidAndBagged()
    {
        Play.Start();
        Play.Do("click cake", "wait 0.5");
        for (int n = 0; n < 4; n++) Dress(n, 1);
        Play.Do("click doneBtn", "click nextBtn", "wait 0.5", "click boxBtn");
        // Every box part takes item 0, which cash-cake shows as cakebox0_0.
        for (int n = 0; n < 4; n++) Dress(n, 0);
        Play.Do("click doneBtn", "click nextBtn", "wait 1.5");
        Assert.Equal("cash-cake", Scene);
        Assert.Equal("cakebox0_0", Play.Get<Image>("cake0").sprite.name);

        // A drop at x 125 misses the scanner. At x 100, with a 0.6 s wait, the item reaches the
        // basket.
        Play.Do("drag tableItem0 125 -100");
        Assert.Null(Play.Find("basketItem"));
        Play.Do("drag tableItem0 100 -100", "wait 0.6");
        Assert.NotNull(Play.Find("basketItem"));
        Assert.InRange(VegTests.ScannedPrice("Cake"), 10, 49);

        VegTests.Pay();
        Assert.Equal("checkout-cake", Scene);
        // At checkout, a drop at 0,0 does nothing. Only 300,-100 bags the item, sets Level3 and
        // shows nextBtn.
        Play.Do("drag tableItem0 0 0");
        Assert.Null(Play.Find("nextBtn"));
        Play.Do("drag tableItem0 300 -100");
        Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.NotNull(Play.Find("bagItem0"));
    }
}
