using UnityEngine;

/// <summary>
/// Values handed from one scene to the next: what the customer took in a shop, read again by its
/// billing, cash and checkout scenes, and which mode the money scene pays for.
/// </summary>
public class tempVariable
{
    // Cake layers 0 to 3, chosen in the cake scene.
    public static Sprite[] cakeSp = new Sprite[4];
    public static int cakeCharNo;

    public static Sprite[] sweetSp = new Sprite[4];
    public static int sweetCharNo;

    // The six items of the cleaning shop's customer, with their drawn sizes.
    public static Sprite[] cleanSp = new Sprite[6];
    public static float[] cleanSize = new float[6];
    public static float[] cleanSize2 = new float[6];
    public static int[] cleanNo = new int[6];
    public static int cleanCharNo;

    // The vegetable round: six items per customer, four customers; CharCount is the current one.
    public static Sprite[] vegSp = new Sprite[6];
    public static string[] vegWeight = new string[6];
    public static int[] vegNo = new int[6];
    public static int[] vegNoExtra = new int[2];
    public static int[][] NewVegNo = new int[4][];
    public static int[] vegCharNo = new int[4];
    public static int CharCount;

    public static string moneyMode;
}
