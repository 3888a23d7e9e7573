/*
 * Covers the can, cleanup and hanger scenes. The can tests drag colour pieces onto slots and check
 * which slot images fill and in what order. Cleanup bins the rubbish, then works five tools in a
 * fixed order, each held over its marks, then shelves boxes in order. In the claw test, MoveClaw
 * turns a target x into a slider hold time, and Catch runs one grab-and-chute cycle and reports
 * whether the hand appeared.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void CanPatternFilledInLayerOrder()
    {
        Play.Start();
        Play.Do("click can", "wait 1.5", "click pattern1", "wait 0.1");
        Play.Do("drag red-0-0 0 -100");
        // Red dropped at 0,-100 fills slot 1-0-0, and the red piece stays so it can be used again.
        Assert.Equal("red", Play.Get<Image>("1-0-0").sprite.name);
        Assert.NotNull(Play.Find("red-0-0"));

        Play.Do("drag red-0-0 0 100");
        // Red at 0,100 does not fill 3-1-0 until blue has filled 2-0-1.
        Assert.Null(Play.Find("3-1-0"));
        Play.Do("drag blue-0-1 300 0");
        Assert.Null(Play.Find("2-0-1"));
        // Blue dropped at 300,0 misses and returns to x -400.
        Assert.Equal(-400, Play.Find("blue-0-1").transform.position.x);
        Play.Do("drag blue-0-1 0 0", "drag red-0-0 0 100");
        Assert.Equal("red", Play.Get<Image>("3-1-0").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("Level5"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.NotNull(Play.Find("floweP"));
    }

    [Fact]
    public void ShrunkPatternPopupTakesNoSecondPick()
    {
        Play.Start("can");
        Play.Do("wait 1.5", "click pattern0", "wait 1");
        // Once pattern0 has been picked and a second has passed, a click on pattern1 is refused.
        Assert.Contains("refused", Play.Do("click pattern1"));
        Assert.Null(Play.Find("pattern1Step"));
        Assert.NotNull(Play.Find("pattern0Step"));
    }

    [Fact]
    public void CanPatternWithTwoSlotsOfOneLayer()
    {
        Play.Start("can");
        Play.Do("click pattern2", "wait 0.1", "drag gold-0-0 0 0");
        // Gold at 0,0 fills 2-2-0 only after a gold drop at 0,-100. A drop at 100,-100 does not
        // count.
        Assert.Null(Play.Find("2-2-0"));
        Play.Do("drag gold-0-0 100 -100", "drag gold-0-0 0 0");
        Assert.Null(Play.Find("2-2-0"));
        Play.Do("drag gold-0-0 0 -100", "drag gold-0-0 0 0");
        Assert.NotNull(Play.Find("2-2-0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level5"));
    }

    static void Rubbish()
    {
        // Drops all eight rubbish pieces at 400,-250.
        for (int i = 0; i < 8; i++) Play.Do("drag rubbish" + i + " 400 -250");
    }

    /// <summary>Tool n held over each of its marks for two seconds.</summary>
    static void Clean(int n, string tool, int marks, float y)
    {
        Play.Do("click " + tool + "Btn");
        // Marks start at x -200 and step by 100, so 4 marks cover -200 to 100 and 5 cover -200 to
        // 200. Each mark is held 2 s.
        for (int i = 0; i < marks; i++) Play.Do("drag " + tool + " " + (-200 + 100 * i) + " " + y + " 2");
    }

    [Fact]
    public void CleanupRubbishToolsThenBoxes()
    {
        Play.Start();
        Play.Do("click cleanup", "wait 0.5");
        var start = Play.Find("rubbish3").transform.position;
        Play.Do("drag rubbish3 300 -250");
        // x 300 misses the bin, so rubbish3 goes back to its start.
        Assert.Equal(start, Play.Find("rubbish3").transform.position);
        Play.Do("drag rubbish3 400 -250");
        Assert.Equal("1/8", Play.Get<Text>("dustpinTxt").text);
        Assert.NotNull(Play.Find("binned3"));
        Rubbish();
        // The count ends at 8/8 even though rubbish3 is dragged a second time.
        Assert.Equal("8/8", Play.Get<CleanupManager>("cleanup").dustpinTxt.text);
        Assert.Null(Play.Find("dustpin"));
        // The spray is refused while the vacuum step is unfinished.
        Assert.Contains("refused", Play.Do("click sprayBtn"));

        Clean(0, "vacuum", 4, 0);
        Assert.NotNull(Play.Find("vacuum"));
        // Four of the five vacuum marks leave the bar between 0.75 and 0.85. The fifth mark, at x
        // 200, ends the step.
        Assert.InRange(Play.Find("bar").transform.localScale.x, 0.75f, 0.85f);
        Play.Do("drag vacuum 200 0 2");
        Assert.Null(Play.Find("vacuum"));
        Assert.Contains("refused", Play.Do("click vacuumBtn"));
        Clean(1, "spray", 5, 100);
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Play.Get<CanvasGroup>("drop" + i).alpha >= 1));
        Clean(2, "wiper", 5, 100);
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Play.Get<CanvasGroup>("stain" + i).alpha <= 0));
        Clean(3, "brush", 5, -100);
        // Finishing the brush removes the truck. Finishing the mop closes panel3 and shows
        // mainGirl.
        Assert.Null(Play.Find("truck"));
        Clean(4, "mop", 4, 200);
        Assert.Null(Play.Find("panel3"));
        Assert.NotNull(Play.Find("mainGirl"));

        // box1 is refused before box0. Boxes must go in order, and the seventh sets Level6.
        Assert.Contains("refused", Play.Do("drag box1 300 100"));
        for (int i = 0; i < 7; i++)
        {
            Assert.Null(Play.Find("nextBtn"));
            Play.Do("drag box" + i + " 300 100");
            Assert.NotNull(Play.Find("shelfBox" + i));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("Level6"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.NotNull(Play.Find("ad"));
    }

    static float ClawX { get { return Play.Find("claw").transform.position.x; } }

    /// <summary>
    /// Invariant culture keeps "." as the decimal mark in drag commands.
    /// </summary>
    static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }

    /// <summary>Holds the lever until the claw is over x.</summary>
    static void MoveClaw(float x)
    {
        float dx = x - ClawX;
        // The claw moves about 2 units per second: the test sees a 1 s hold left reach -2 and a
        // 0.5 s hold right reach -1. So the hold is |dx|/2 seconds. Example: from -1 to -0.7, dx
        // is 0.3, the lever goes right, and the hold is 0.15 s.
        Play.Do("drag slider " + (dx < 0 ? "-1" : "1") + " -4.5 " + F(Math.Abs(dx) / 2));
    }

    /// <summary>Catches doll i and drops it down the chute; true when it is a wanted doll.</summary>
    static bool Catch(int i)
    {
        // Doll i hangs at x -2 + 0.65i, so doll 2 is at -0.7 and doll 6 at 1.9. x -3.5 is over the
        // chute.
        MoveClaw(-2 + 0.65f * i);
        Play.Do("click greenBtn", "wait 2");
        MoveClaw(-3.5f);
        Play.Do("click gear", "wait 2");
        return Play.Find("hand") != null;
    }

    [Fact]
    public void ClawCatchesWantedDollsForTheTrolley()
    {
        Play.Start();
        Play.Do("click hanger", "wait 0.5");
        var m = Play.Get<HangerManager>("hanger");
        Play.Do("drag slider -1 -4.5 1");
        Assert.InRange(ClawX, -2.1f, -1.9f);
        Play.Do("drag slider 1 -4.5 0.5");
        Assert.InRange(ClawX, -1.1f, -0.9f);

        MoveClaw(-2 + 0.65f * 2);
        Play.Do("click greenBtn", "wait 0.3");
        // After 0.3 s the claw is below y 3. After 2 s doll2 is gone, caught is shown, and the
        // claw is back at y 3.
        Assert.True(Play.Find("claw").transform.position.y < 3);
        Play.Do("wait 1.7");
        Assert.Null(Play.Find("doll2"));
        Assert.NotNull(Play.Find("caught"));
        Assert.Equal(3, Play.Find("claw").transform.position.y, 2);
        // gear pressed away from the chute releases nothing.
        Play.Do("click gear");
        Assert.Null(Play.Find("finalDoll"));
        MoveClaw(-3.5f);
        Play.Do("click gear", "wait 2");
        Assert.Null(Play.Find("caught"));
        Assert.NotNull(Play.Find("hand"));
        // The slider is refused while the hand shows. Only a drop of opDoll at 3.5,-3.5 fills a
        // trolley slot.
        Assert.Contains("refused", Play.Do("drag slider -1 -4.5 1"));
        Play.Do("drag opDoll 0 0");
        Assert.Null(Play.Find("trollyItem0"));
        Play.Do("drag opDoll 3.5 -3.5");
        Assert.NotNull(Play.Find("trollyItem0"));
        Assert.Equal(m.dollSprs[m.dollAry[2]], Play.Get<Image>("trollyItem0").sprite);

        // twin is the first of dolls 0 to 5 of the same kind as doll 6. Once it is caught,
        // Catch(6) yields no hand and doll6 stays.
        int twin = Enumerable.Range(0, 6).First(i => m.dollAry[i] == m.dollAry[6]);
        if (twin != 2)
        {
            Assert.True(Catch(twin));
            Play.Do("drag opDoll 3.5 -3.5");
        }
        Assert.False(Catch(6));
        Assert.NotNull(Play.Find("doll6"));
        Assert.DoesNotContain("refused", Play.Do("drag slider 1 -4.5 0.1"));

        foreach (int i in Enumerable.Range(0, 6).Where(i => i != 2 && i != twin))
        {
            Assert.Null(Play.Find("nextBtn"));
            Assert.True(Catch(i));
            Play.Do("drag opDoll 3.5 -3.5");
        }
        // Level7 is set only after the last remaining doll, and greenBtn is refused from then on.
        Assert.Equal(1, PlayerPrefs.GetInt("Level7"));
        Assert.NotNull(Play.Find("nextBtn"));
        Assert.Contains("refused", Play.Do("click greenBtn"));
    }
}
