using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example the way a player does and keeps what it printed.</summary>
public static class Play
{
    static StringWriter output;

    public static void Start(string scene = null)
    {
        output = new StringWriter();
        Console.SetOut(output);
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.SetNoFill(false);
        Program.Start(scene);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var c in commands) Program.Execute(c);
        return output.ToString().Substring(from);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
