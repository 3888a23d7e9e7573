/*
 * Plays the vegetable shop end to end with Play commands: menu, veg-shop, billing-veg, cash-veg,
 * money, checkout-veg and back to the menu. Each public static helper performs one stage and
 * starts where the previous one leaves the game. They are chained as UnlockByAds, PickAll, Bill,
 * click nextBtn, Cash, Pay and Bag. Stages share state through the active scene, PlayerPrefs and
 * static tempVariable fields, which the tests compare with what each scene shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class VegTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    static int[] Wanted()
    {
        // Reads the current customer's six wanted vegetable IDs from panelProp0 to panelProp5.
        return Enumerable.Range(0, 6).Select(i => Play.Get<ItemManager>("panelProp" + i).myID).ToArray();
    }

    static int Picked()
    {
        // Counts existing basketProp objects, 0 to 6, one per vegetable picked for this customer.
        return Enumerable.Range(0, 6).Count(i => Play.Find("basketProp" + i) != null);
    }

    /// <summary>From the menu: the four customers of veg-shop served, then on to billing-veg.</summary>
    public static void PickAll()
    {
        Play.Do("click veg-shop", "wait 0.5");
        for (int c = 0; c < 4; c++)
        {
            // 400,-250 is the basket drop point. The 4 s wait follows only the first three
            // customers, so the fourth leaves nextBtn to click.
            foreach (int id in Wanted()) Play.Do("drag veg" + id + " 400 -250");
            if (c < 3) Play.Do("wait 4");
        }
        Play.Do("click nextBtn", "wait 0.5");
    }

    /// <summary>From the menu: the six locked vegetables unlocked as a player does, by badge and playBtn,
    /// one a visit since the menu asks for each ad; back in the menu.</summary>
    public static void UnlockByAds()
    {
        // Each pass unlocks one vegetable through reward i and playBtn, then goes home.
        // PlayerPrefs "Veg" holds one flag character per locked vegetable.
        for (int i = 0; i < 6; i++) Play.Do("click veg-shop", "wait 0.5", "click reward" + i, "click playBtn", "click homeBtn", "wait 0.5");
        Assert.Equal("111111", PlayerPrefs.GetString("Veg"));
    }

    /// <summary>The vegetable on the scale: its packed sprite's number, the name of its label button.</summary>
    static string OnScale() { return Play.Get<Image>("machineItem").sprite.name.Substring("packed".Length); }

    /// <summary>The next item weighed, labelled, stickered and bagged.</summary>
    static void BillItem()
    {
        Play.Do("wait 2");
        // The right label must be clicked before maskBar accepts a drag, as the billing test
        // shows.
        Play.Do("click " + OnScale(), "drag maskBar 0 0", "drag machineItem 300 -200");
    }

    /// <summary>The six items of billing-veg billed.</summary>
    public static void Bill()
    {
        for (int i = 0; i < 6; i++) BillItem();
        Play.Do("wait 1.5");
    }

    public static void Cash()
    {
        Play.Do("wait 1");
        for (int i = 0; i < 6; i++) Play.Do("drag tableItem" + i + " 100 -100", "wait 0.6");
    }

    public static void PayCoins()
    {
        // ToList fixes the coin set before any drag moves a coin. Each coin is dropped on the slot
        // named after its value, so coin 5 goes to slot5.
        foreach (var coin in Engine.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<ItemManager>() != null && g.transform.parent.name == "coins").ToList())
        {
            var slot = Play.Find("slot" + coin.name).transform.position;
            Play.Do("drag " + coin.name + " " + slot.x + " " + slot.y);
        }
    }

    /// <summary>From a cash scene whose nextBtn shows: on to money, every coin paid, on to the checkout.</summary>
    public static void Pay()
    {
        Play.Do("click nextBtn", "wait 0.5");
        PayCoins();
        Play.Do("click nextBtn", "wait 0.1");
    }

    /// <summary>The price a cash scene scanned for its one item, checked to be saved as Money for that mode.</summary>
    public static int ScannedPrice(string mode)
    {
        // The shown total must equal the saved Money, and the mode must match.
        int price = int.Parse(Play.Get<Text>("rateDisp").text);
        Assert.Equal(price, PlayerPrefs.GetInt("Money"));
        Assert.Equal(mode, tempVariable.moneyMode);
        return price;
    }

    public static void Bag()
    {
        for (int i = 0; i < 6; i++) Play.Do("drag tableItem" + i + " 300 -100");
    }

    [Fact]
    public void FourCustomersPickTheirVegetables()
    {
        Play.Start();
        UnlockByAds();
        Play.Do("click veg-shop", "wait 0.5");
        for (int c = 0; c < 4; c++)
        {
            int[] wanted = Wanted();
            // The shown list equals tempVariable.NewVegNo[c], which billing reads back per
            // customer.
            Assert.Equal(wanted, tempVariable.NewVegNo[c]);
            foreach (int id in wanted) Play.Do("drag veg" + id + " 400 -250");
            Assert.Equal(6, Picked());
            Assert.All(Play.Get<RandItemManager>("veg-shop").panelProps, p => Assert.True(p.GetComponent<ItemManager>().myPart.activeSelf));
            Assert.Equal(c == 3, Play.Find("nextBtn") != null);
            if (c < 3) Play.Do("wait 4");
        }
        Play.Do("click nextBtn", "wait 0.5");
        Assert.Equal("billing-veg", Scene);
    }

    [Fact]
    public void WrongVegetableOrFarDropAddsNothing()
    {
        Play.Start();
        UnlockByAds();
        Play.Do("click veg-shop", "wait 0.5");
        int[] wanted = Wanted();
        // Takes the first ID in 0-23 this customer does not want. It is refused at the basket
        // point, as is a wanted one dropped 100 units left. No dragObj is left behind, while
        // 410,-240 is accepted.
        int other = Enumerable.Range(0, 24).First(i => !wanted.Contains(i));
        Play.Do("drag veg" + other + " 400 -250", "drag veg" + wanted[0] + " 300 -250");
        Assert.Equal(0, Picked());
        Assert.Null(Play.Find("dragObj"));
        Play.Do("drag veg" + wanted[0] + " 410 -240");
        Assert.Equal(1, Picked());
    }

    [Fact]
    public void LockedVegetablesOpenByRewardOrUnlockAll()
    {
        Play.Start();
        Play.Do("click veg-shop", "wait 0.5");
        // Without an unlock, veg7 is refused and its reward1 badge shows. Finishing the ad sets
        // only the second flag, "010000", and leaves veg0 locked.
        Assert.Contains("refused", Play.Do("drag veg7 400 -250"));
        Assert.NotNull(Play.Find("reward1"));

        Play.Do("click reward1");
        Assert.NotNull(Play.Find("adPop1"));
        Play.Do("click playBtn");
        Assert.Equal("010000", PlayerPrefs.GetString("Veg"));
        Assert.Null(Play.Find("reward1"));
        Assert.DoesNotContain("refused", Play.Do("drag veg7 0 0"));
        Assert.Contains("refused", Play.Do("drag veg0 0 0"));

        // Opening a second badge closes the first popup.
        Play.Do("click reward0");
        Assert.NotNull(Play.Find("adPop2"));
        Assert.Null(Play.Find("adPop1"));

        // The unlock saved in PlayerPrefs survives the restart.
        Play.Do("click restartBtn", "wait 0.1");
        Assert.DoesNotContain("refused", Play.Do("drag veg7 0 0"));
        Assert.Contains("refused", Play.Do("drag veg0 0 0"));

        // GAME_UNLOCK 1 opens every vegetable on the next load and hides reward0.
        PlayerPrefs.SetInt("GAME_UNLOCK", 1);
        Play.Do("scene veg-shop");
        Assert.DoesNotContain("refused", Play.Do("drag veg0 0 0"));
        Assert.Null(Play.Find("reward0"));
    }

    [Fact]
    public void RacksMoveWhileTheArrowIsHeldAndStopAtTheirEnds()
    {
        Play.Start("veg-shop");
        // The last number is how long the arrow is held. Holding 2 moves rack1 to -60 and bg half
        // as far, so about 30 per unit. Holding 10 more would pass -200, where the rack stops, and
        // btn2 brings it back to 0.
        Play.Do("drag btn1 -550 300 2");
        Assert.Equal(-60, Play.Find("rack1").transform.position.x, 0);
        Assert.Equal(-30, Play.Find("bg").transform.position.x, 0);
        Play.Do("drag btn1 -550 300 10");
        Assert.InRange(Play.Find("rack1").transform.position.x, -201, -199);
        Play.Do("drag btn2 550 300 10");
        Assert.InRange(Play.Find("rack1").transform.position.x, -0.5, 0.5);
    }

    [Fact]
    public void BillingWeighsLabelsAndBagsEachItem()
    {
        Play.Start();
        UnlockByAds();
        PickAll();
        Play.Do("wait 2");
        // A wrong label prints nothing and leaves maskBar refused.
        Assert.NotEqual("", Play.Get<Text>("machineDisp").text);
        string id = OnScale();
        string wrong = Enumerable.Range(0, 6).Select(i => Play.Get<BillingVegManager>("billing-veg").buttons[i].name).First(n => n != id);
        Play.Do("click " + wrong);
        Assert.Null(Play.Find("printBar"));
        Assert.Contains("refused", Play.Do("drag maskBar 0 0"));

        // The right label shows printBar and stops the label button from dragging. Only a maskBar
        // drop at 0,0 prints barCode2, and the bagged item's text equals vegWeight[0].
        Play.Do("click " + id);
        Assert.NotNull(Play.Find("printBar"));
        Assert.Contains("refused", Play.Do("drag " + id + " 0 0"));
        Play.Do("drag maskBar 100 100");
        Assert.Null(Play.Find("barCode2"));
        Play.Do("drag maskBar 0 0");
        Assert.NotNull(Play.Find("barCode2"));
        Play.Do("drag machineItem 300 -200");
        Assert.NotNull(Play.Find("bagItem0"));
        Assert.Equal(tempVariable.vegWeight[0], Play.Find("bagItem0").transform.GetChild(0).GetComponent<Text>().text);

        for (int i = 1; i < 6; i++) BillItem();
        Play.Do("wait 1.5");
        // Every saved weight parses to a number from 5 to 14.
        Assert.All(tempVariable.vegWeight, w => Assert.InRange(int.Parse(w), 5, 14));
        Play.Do("click nextBtn", "wait 0.5");
        Assert.Equal("cash-veg", Scene);
    }

    [Fact]
    public void CashTotalsTheScannedWeights()
    {
        Play.Start();
        UnlockByAds();
        PickAll();
        Bill();
        Play.Do("click nextBtn", "wait 1.5");
        // A miss at 125,-100 sends tableItem0 back to x -200 unscanned.
        Play.Do("drag tableItem0 125 -100");
        Assert.NotNull(Play.Find("tableItem0"));
        Assert.Equal(-200, Play.Find("tableItem0").transform.position.x);
        Assert.Null(Play.Find("basketItem0"));

        for (int i = 0; i < 6; i++) Play.Do("drag tableItem" + i + " 100 -100", "wait 0.6");
        // The total is the sum of the billed weights, saved as Money with mode Veg for the money
        // scene.
        int total = tempVariable.vegWeight.Sum(int.Parse);
        Assert.Equal(total.ToString(), Play.Get<Text>("rateDisp").text);
        Assert.Equal(total, PlayerPrefs.GetInt("Money"));
        Assert.Equal("Veg", tempVariable.moneyMode);
        Play.Do("click nextBtn", "wait 0.5");
        Assert.Equal("money", Scene);
    }

    [Fact]
    public void MoneyCoinsGoOnTheirSlots()
    {
        Play.Start();
        // Money 38 gives coins 20 + 10 + 5 + 2 + 1, piled within 15 units of coins.
        PlayerPrefs.SetInt("Money", 38);
        tempVariable.moneyMode = "Veg";
        tempVariable.CharCount = 0;
        Play.Do("scene money");
        var coins = Engine.AllObjects().Where(g => g.activeInHierarchy && g.transform.parent != null && g.transform.parent.name == "coins").ToList();
        Assert.Equal(new[] { "20", "10", "5", "2", "1" }, coins.Select(c => c.name));
        Assert.All(coins, c => Assert.True(Vector3.Distance(Play.Find("coins").transform.position, c.transform.position) < 15));

        var start = coins[0].transform.position;
        // A drop away from slot20 returns the coin to its start. Once paid, every coin stops being
        // interactable.
        Play.Do("drag 20 0 0");
        Assert.Equal(start, coins[0].transform.position);
        PayCoins();
        Assert.All(coins, c => Assert.False(c.GetComponent<CanvasGroup>().interactable));
        Assert.Equal(Play.Find("slot5").transform.position, coins[2].transform.position);
        Assert.NotNull(Play.Find("nextBtn"));
        Play.Do("click nextBtn", "wait 0.1");
        Assert.Equal("checkout-veg", Scene);
    }

    [Fact]
    public void TwoRoundsOfFourCustomersToCheckout()
    {
        Play.Start();
        UnlockByAds();
        // Runs the full loop twice. Each customer's billing vegetables come from NewVegNo[c], and
        // the bagged sprites must match vegSp.
        for (int round = 0; round < 2; round++)
        {
            PickAll();
            for (int c = 0; c < 4; c++)
            {
                Assert.Equal("billing-veg", Scene);
                Assert.Equal(tempVariable.NewVegNo[c], Play.Get<BillingVegManager>("billing-veg").veg);
                Bill();
                Play.Do("click nextBtn", "wait 0.5");
                Cash();
                Pay();
                Assert.Equal("checkout-veg", Scene);
                Bag();
                Assert.Equal(tempVariable.vegSp, Enumerable.Range(0, 6).Select(i => Play.Get<Image>("bagItem" + i).sprite));
                Assert.Equal(c < 3, Play.Find("NextCustomerBtn") != null);
                Assert.Equal(c == 3, Play.Find("nextBtn") != null);
                // Level1 is saved as 1 only at the fourth checkout of the first round.
                if (round == 0) Assert.Equal(c == 3 ? 1 : 0, PlayerPrefs.GetInt("Level1"));
                Play.Do(c < 3 ? "click NextCustomerBtn" : "click nextBtn", "wait 0.5");
            }
            Assert.Equal("menu", Scene);
            Assert.NotNull(Play.Find("tick1"));
        }
    }
}
