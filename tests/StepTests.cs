/*
 * Drives scenes through the Play helper, which starts a scene, finds objects by name and runs text
 * commands such as "drag name x y", "click name" and "wait seconds". Its output contains "refused"
 * when an action is turned down. The first five tests check the drag-and-drop steps of the "steps"
 * scene: where a drop is accepted, what a miss leaves behind and which completion object appears.
 * The rest call static CommonManager helpers directly, on objects they build after a bare
 * Play.Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StepTests
{
    [Fact]
    public void SlotsPlacedOnceThenTraysLocked()
    {
        Play.Start("steps");
        var slots = Play.Get<SimpleDragManager>("slots");
        int completed = 0;
        // Counts OnComplete calls, so the test can show the event fires once for the whole step
        // after all three pieces.
        slots.OnComplete.AddListener(() => completed++);
        // A miss at -450,100 leaves piece 1 visible and shows no slot1. The same point is accepted
        // later for piece 2, so each piece has its own target.
        Play.Do("drag 1 -450 100");
        Assert.Equal(1, Play.Get<CanvasGroup>("1").alpha);
        Assert.Null(Play.Find("slot1"));
        Play.Do("drag 1 -500 100", "drag 0 -550 100");
        Assert.NotNull(Play.Find("slot1"));
        Assert.Null(Play.Find("1"));
        // slotsDone stays absent until the third piece lands, which is when completed reaches 1.
        Assert.Null(Play.Find("slotsDone"));
        Play.Do("drag 2 -450 100");
        Assert.Equal(1, completed);
        Assert.NotNull(Play.Find("slotsDone"));
        // Once the step is done, clicking trayL is refused and the slots group keeps alpha 1.
        Assert.Contains("refused", Play.Do("click trayL"));
        Assert.Equal(1, Play.Get<CanvasGroup>("slots").alpha);
        Assert.Equal(0, slots.count);
    }

    [Fact]
    public void ModelDropRevealsItsPart()
    {
        Play.Start("steps");
        // -250,0 misses, while -250,100 and -240,110 are both accepted, so a 10-unit offset still
        // counts. Only dropped pieces reveal their modelPart.
        Play.Do("drag 4 -250 0");
        Assert.Equal(1, Play.Get<CanvasGroup>("4").alpha);
        Assert.Null(Play.Find("modelPart4"));
        Play.Do("drag 4 -250 100", "drag 3 -240 110");
        Assert.NotNull(Play.Find("modelPart4"));
        Assert.NotNull(Play.Find("modelPart3"));
        Assert.Null(Play.Find("modelPart0"));
        Assert.Null(Play.Find("4"));
    }

    [Fact]
    public void FeedEatsOnlyTheWantedFoodOneAtATime()
    {
        Play.Start("steps");
        // Food 10 is not wanted, so it stays in place and no eating animation starts.
        Play.Do("drag 10 0 100");
        Assert.NotNull(Play.Find("10"));
        Assert.Null(Play.Find("animFood"));
        Play.Do("drag 11 0 100");
        Assert.Equal("11", Play.Get<Image>("animFood").sprite.name);
        // Exactly one active 11 exists during eating. Dragging it again changes nothing, because
        // only one food is eaten at a time.
        Assert.Single(Engine.AllObjects().Where(g => g.name == "11" && g.activeInHierarchy));
        Play.Do("drag 11 0 100");
        Assert.Single(Engine.AllObjects().Where(g => g.name == "11" && g.activeInHierarchy));
        Assert.Equal(1, Play.Get<CanvasGroup>("11").alpha);
        // At 2 s the food is mid-shrink. By 5.1 s the animation object is gone and feedDone shows.
        Play.Do("wait 2");
        Assert.InRange(Play.Find("animFood").transform.localScale.x, 0.4f, 0.7f);
        Assert.Null(Play.Find("feedDone"));
        Play.Do("wait 3.1");
        Assert.Null(Play.Find("animFood"));
        Assert.NotNull(Play.Find("feedDone"));
        Play.Do("drag 11 0 100");
        Assert.Null(Play.Find("11"));
    }

    [Fact]
    public void PlacedObjectEndsTheStepAndAMissPutsItBack()
    {
        Play.Start("steps");
        // A far drop returns the sofa to 250,-200 under placeItems. A drop at 260,90 snaps it to
        // 250,100 under placed.
        Play.Do("drag sofa 400 100");
        var sofa = Play.Find("sofa");
        Assert.Equal("placeItems", sofa.transform.parent.name);
        Assert.Equal(new Vector3(250, -200, 0), sofa.transform.position);
        Play.Do("drag sofa 260 90");
        Assert.Equal(new Vector3(250, 100, 0), sofa.transform.position);
        Assert.Equal("placed", sofa.transform.parent.name);
        Assert.NotNull(Play.Find("placeDone"));
        Assert.Equal(0, Play.Get<CanvasGroup>("place").alpha);
    }

    [Fact]
    public void DressItemIsShownAgainAfterTheDrag()
    {
        Play.Start("steps");
        Play.Do("drag hat 0 0");
        Assert.Equal(1, Play.Get<CanvasGroup>("hat").alpha);
        Assert.Equal("hat", Play.Get<Image>("hat").sprite.name);
    }

    /// <summary>
    /// The cast to RectTransform needs the engine to give the new object a RectTransform.
    /// </summary>
    static GameObject Rect(string name, float w, float h, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    [Fact]
    public void CheckHeightShrinksButtonsToFitThenSpacesThem()
    {
        Play.Start();
        // Four 200x120 buttons (480 high) must fit a 500-high panel, so checkHeight scales them to
        // a total of 400-408. It spaces them with gap = (500 - 77 - total) / 5.
        CommonManager.panel3 = Rect("panel3", 300, 500);
        CommonManager.resize = Rect("resize", 0, 0, CommonManager.panel3);
        CommonManager.parentStartY = 200;
        CommonManager.Btns = Enumerable.Range(0, 4).Select(i => Rect("btn" + i, 200, 120, CommonManager.resize)).ToArray();
        CommonManager.checkHeight();
        var rects = CommonManager.Btns.Select(b => ((RectTransform)b.transform).rect).ToArray();
        float total = rects.Sum(r => r.height);
        Assert.InRange(total, 400, 408);
        Assert.True(rects[0].width < 200 && rects[0].height < 120);
        Assert.Equal(-rects[0].height / 2, CommonManager.Btns[0].transform.localPosition.y);
        float gap = (500 - 77 - total) / 5;
        Assert.Equal(gap, CommonManager.btnSpace, 3);
        // Each later centre is the previous centre minus both half-heights and the gap. A total of
        // 404 gives a gap of (423 - 404) / 5 = 3.8.
        for (int i = 1; i < 4; i++)
            Assert.Equal(CommonManager.Btns[i - 1].transform.localPosition.y - rects[i - 1].height / 2 - gap - rects[i].height / 2, CommonManager.Btns[i].transform.localPosition.y, 3);
        // resize is shifted by half the leftover space: 200 - (423 - (404 + 11.4)) / 2 = 196.2.
        Assert.Equal(200 - (500 - 77 - (total + gap * 3)) / 2, CommonManager.resize.transform.localPosition.y, 3);
    }

    [Fact]
    public void SpriteDrawnAtWidth130WithFlooredHeight()
    {
        Play.Start();
        var img = new GameObject("img");
        img.AddComponent<Image>();
        // Width is fixed at 130, and height is 130 times the sprite's height-to-width ratio,
        // floored. A 3x2 sprite gives 86.67, so 86, and a 0.5x0.7 sprite gives 182.
        CommonManager.SetSpriteG(img, new Sprite("wide", 3, 2), null, null, null);
        Assert.Equal(new Vector2(130, 86), ((RectTransform)img.transform).sizeDelta);
        CommonManager.SetSpriteG(img, new Sprite("small", 0.5f, 0.7f), null, null, null);
        Assert.Equal(new Vector2(130, 182), ((RectTransform)img.transform).sizeDelta);
        Assert.Equal("small", img.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void EyeControlDoesNotRestartThePlayingState()
    {
        Play.Start();
        var eye = new GameObject("eye").AddComponent<Animator>();
        // Asking again for the state already playing keeps its normalizedTime near 0.5. A
        // different state starts over at 0.
        CommonManager.EyeControl(eye, "blink");
        Assert.True(eye.GetCurrentAnimatorStateInfo(0).IsName("blink"));
        Play.Do("wait 0.5");
        CommonManager.EyeControl(eye, "blink");
        Assert.Equal(0.5f, eye.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        CommonManager.EyeControl(eye, "open");
        Assert.True(eye.GetCurrentAnimatorStateInfo(0).IsName("open"));
        Assert.Equal(0, eye.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    [Fact]
    public void SetRangeMapsTheEndsToZeroAndOne()
    {
        // Maps v on a..b to (v - a) / (b - a) without clamping. For example (30 - 20) / 40 = 0.25,
        // and the reversed range gives (-10 - 50) / (10 - 50) = 1.5.
        Assert.Equal(0, CommonManager.SetRange(20, 20, 60));
        Assert.Equal(1, CommonManager.SetRange(60, 20, 60));
        Assert.Equal(0.25f, CommonManager.SetRange(30, 20, 60));
        Assert.Equal(1.5f, CommonManager.SetRange(-10, 50, 10));
    }

    [Fact]
    public void GenerateMoneySplitsGreedilyIntoCoins()
    {
        Play.Start();
        var coin = GameObject.CreatePrefab("coin");
        coin.AddComponent<Image>();
        coin.AddComponent<ItemManager>();
        var pile = new GameObject("pile");
        pile.transform.position = new Vector3(100, 50, 0);
        int[] values = { 1, 2, 5, 10, 20, 50 };
        var sprs = values.Select(v => new Sprite("rs" + v, 0.4f, 0.4f)).ToArray();
        // 87 is split largest-first into 50 + 20 + 10 + 5 + 2. Each coin's name and myID are its
        // value, myGroup is its index in values, and its sprite is the matching entry.
        var coins = CommonManager.GenerateMoney(87, coin, sprs, values, pile.transform);
        Assert.Equal(new[] { "50", "20", "10", "5", "2" }, coins.Select(c => c.name));
        Assert.Equal(new[] { 50, 20, 10, 5, 2 }, coins.Select(c => c.GetComponent<ItemManager>().myID));
        Assert.Equal(new[] { 5, 4, 3, 2, 1 }, coins.Select(c => c.GetComponent<ItemManager>().myGroup));
        Assert.All(coins, c => Assert.Equal(pile.transform, c.transform.parent));
        Assert.All(coins, c => Assert.True(c.activeInHierarchy));
        Assert.Equal("rs20", coins[1].GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector2(40, 40), ((RectTransform)coins[0].transform).sizeDelta);

        // With only 2 and 5, 8 becomes 5 + 2, and the leftover 1 gets no coin.
        var few = CommonManager.GenerateMoney(8, coin, sprs.Skip(1).Take(2).ToArray(), new[] { 2, 5 }, pile.transform);
        Assert.Equal(new[] { "5", "2" }, few.Select(c => c.name));
    }
}
