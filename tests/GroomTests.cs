/*
 * Plays the bathroom, belt and shelf scenes through Play commands and checks each manager's fields
 * after drags. Grooming follows a fixed nine-step order: stepButtons indexes into tools, and each
 * step is held in two drags so the bar can be checked half way. The belt test sorts items by
 * matching a MoveManager's myID to a bag's myID, with Match waiting until a usable item exists.
 * The shelf tests drop products on columns at x = -250 + 100g.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GroomTests
{
    /// <summary>
    /// By tool, the steps are brush, shower, shampoo, soap, shower, conditioner, shower, towel,
    /// dryer, so the shower is used three times.
    /// </summary>
    static readonly int[] stepButtons = { 0, 1, 2, 3, 1, 4, 1, 5, 6 };
    static readonly string[] tools = { "brush", "shower", "shampoo", "soap", "conditioner", "towel", "dryer" };

    [Fact]
    public void HorseGroomedInNineSteps()
    {
        Play.Start();
        Play.Do("click bathroom", "wait 0.5", "click horse2", "wait 1");
        var m = Play.Get<BathroomManager>("bathroom");
        // Choosing horse2 sets the body sprite and fires the eye animator's "two" trigger.
        Assert.Equal("horse2", m.horseBody.sprite.name);
        Assert.Equal("two", m.eyeAC.lastTrigger);
        Assert.NotNull(Play.Find("resetBtn"));

        // The shower clicked out of turn brings out no tool.
        Play.Do("click showerBtn");
        Assert.Null(Play.Find("shower"));
        // A 1 s hold at 400,300 only moves the bar to 0.01 (checked to three decimals) and leaves
        // curStep at 1.
        Play.Do("click brushBtn", "drag brush 400 300 1");
        Assert.Equal(0.01f, Play.Find("bar").transform.localScale.x, 3);
        Assert.Equal(1, m.curStep);

        for (int s = 0; s < 9; s++)
        {
            string tool = tools[stepButtons[s]];
            // A 4 s hold at 100,0 fills the bar to between 0.4 and 0.5 without finishing the step.
            // A further 4.5 s advances curStep and removes the tool and the progress bar.
            Play.Do("click " + tool + "Btn", "drag " + tool + " 100 0 4");
            Assert.InRange(Play.Find("bar").transform.localScale.x, 0.4f, 0.5f);
            Assert.Equal(s + 1, m.curStep);
            Play.Do("drag " + tool + " 100 0 4.5");
            Assert.Equal(s + 2, m.curStep);
            Assert.Null(Play.Find(tool));
            Assert.Null(Play.Find("progressBar"));
        }
        // After the ninth step, objects 0 and 6 of objsDest have faded out and every step button
        // is disabled.
        Assert.True(m.objsDest[0].GetComponent<CanvasGroup>().alpha < 0.1f);
        Assert.True(m.objsDest[6].GetComponent<CanvasGroup>().alpha < 0.1f);
        Assert.All(m.objsBtn, b => Assert.False(b.GetComponent<Button>().enabled));
        Play.Do("click homeBtn", "wait 0.5");
        Assert.NotNull(Play.Find("menu"));
    }

    static BeltManager Belt { get { return Play.Get<BeltManager>("belt"); } }

    /// <summary>
    /// Children are read again on each call, so an array taken earlier goes stale as the belt
    /// spawns and destroys items.
    /// </summary>
    static GameObject[] Items() { return Enumerable.Range(0, Play.Find("beltItems").transform.childCount).Select(i => Play.Find("beltItems").transform.GetChild(i).gameObject).ToArray(); }

    /// <summary>Drags the first open belt item that a bag takes onto that bag, waiting while none does
    /// (items made before a bag changed still carry its old toy).</summary>
    static void Match()
    {
        var m = Belt;
        GameObject item;
        // Polls up to 20 times, every 0.5 s, for an interactable item whose myID matches a bag. If
        // none turns up, item stays null and the next line throws NullReferenceException, failing
        // the test.
        for (int t = 0; (item = Items().FirstOrDefault(g => g.GetComponent<CanvasGroup>().interactable && m.bagMngrs.Any(b => b.myID == g.GetComponent<MoveManager>().myID))) == null && t < 20; t++) Play.Do("wait 0.5");
        var bag = m.bagMngrs.First(b => b.myID == item.GetComponent<MoveManager>().myID).transform.position;
        // Renamed so that the drag command can address this one object by name.
        item.name = "picked";
        // The 1.2 s wait lets the drop settle before the next Match looks at the belt.
        Play.Do("drag picked " + bag.x + " " + bag.y + " 0.1", "wait 1.2");
    }

    [Fact]
    public void BeltItemsSortedIntoTheirBags()
    {
        Play.Start();
        Play.Do("click belt", "wait 0.5", "click startBtn");
        var m = Belt;
        Assert.Equal(7, Items().Length);
        var first = Items()[0];
        Play.Do("wait 5.2");
        // After 5.2 s the first item has been destroyed, which Unity's == null reports, and the
        // belt is back to seven items.
        Assert.True(first == null);
        Assert.Equal(7, Items().Length);

        var item = Items().First(g => m.bagMngrs.Any(b => b.myID == g.GetComponent<MoveManager>().myID));
        var other = m.bagMngrs.First(b => b.myID != item.GetComponent<MoveManager>().myID).transform.position;
        item.name = "picked";
        Play.Do("drag picked " + other.x + " " + other.y + " 0.1");
        // A drop on the wrong bag leaves the counter at "10" and the item fully visible.
        Assert.Equal("10", m.countTxt.text);
        Assert.Equal(1, item.GetComponent<CanvasGroup>().alpha);

        for (int i = 1; i <= 5; i++)
        {
            Match();
            // Each match lowers the counter by one: after i matches it reads 10 - i.
            Assert.Equal((10 - i).ToString(), m.countTxt.text);
        }
        // After five matches, curBags lists the current bag IDs. Items made during the next 8 s
        // carry only those IDs.
        Assert.Equal(m.bagMngrs.Select(b => b.myID), m.curBags);
        var before = Items();
        Play.Do("wait 8");
        foreach (var made in Items().Except(before))
            Assert.Contains(made.GetComponent<MoveManager>().myID, m.curBags);

        for (int i = 6; i <= 10; i++)
        {
            // nextBtn stays hidden until the tenth match, which sets Level9 and removes the belt.
            Assert.Null(Play.Find("nextBtn"));
            Match();
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Level9"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.Null(Play.Find("beltItems"));
    }

    [Fact]
    public void ShelvesFilledWithThirtySixDrops()
    {
        Play.Start();
        Play.Do("click shelf", "wait 2");
        Play.Do("drag product3 0 0");
        // A drop at 0,0 misses and leaves product3 at x 50, that is -250 + 300.
        Assert.Equal(-250 + 300, Play.Find("product3").transform.position.x);
        Assert.Null(Play.Find("shelf3_0"));
        for (int g = 0; g < 6; g++)
            for (int k = 0; k < 6; k++)
            {
                Assert.Null(Play.Find("nextBtn"));
                Assert.Equal("goods" + g + "_" + k, Play.Get<Image>("product" + g).sprite.name);
                // Column g is at x -250 + 100g, so g=0 gives -250 and g=5 gives 250. Each product
                // shows goods g_0 to g_5 in turn, one per drop.
                Play.Do("drag product" + g + " " + (-250 + 100 * g) + " 200");
                Assert.NotNull(Play.Find("shelf" + g + "_" + k));
            }
        Assert.Null(Play.Find("product0"));
        Assert.NotNull(Play.Find("nextBtn"));
    }

    [Fact]
    public void SixPlacesLitByTheirProducts()
    {
        Play.Start("shelf-six");
        // Reads the number after "goods" in the sprite name, so "goods3" gives place 3.
        System.Func<int, int> place = g => int.Parse(Play.Get<Image>("product" + g).sprite.name.Substring("goods".Length));
        // The next place modulo 6, so place 5 gives 0. This is never the product's own place.
        int wrong = (place(4) + 1) % 6;
        var start = Play.Find("product4").transform.position;
        Play.Do("drag product4 " + (-250 + 100 * wrong) + " 200");
        Assert.Equal(start, Play.Find("product4").transform.position);
        // A wrong drop tints that place away from white. A right drop turns it white and removes
        // the product.
        Assert.NotEqual(Color.white, Play.Get<Image>("place" + wrong).color);
        string said = "";
        for (int g = 0; g < 6; g++)
        {
            int p = place(g);
            said += Play.Do("drag product" + g + " " + (-250 + 100 * p) + " 200");
            Assert.Null(Play.Find("product" + g));
            Assert.Equal(Color.white, Play.Get<Image>("place" + p).color);
        }
        Assert.Contains("Level finished", said);
    }
}
