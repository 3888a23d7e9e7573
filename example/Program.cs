// The start: plays the host's part. It loads the menu (then the scene named on the command line)
// and reads one command a line: click, drag, wait, show, scene, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 60;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine("Exception: " + e); }
        }
    }

    /// <summary>A fresh game: the objects kept across scenes, then the menu, then the named scene.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        new GameObject("CG_MediationHandler").AddComponent<CG_MediationHandler>();
        new GameObject("VideoAdHandler").AddComponent<VideoAdHandler>();
        Execute("scene menu");
        if (scene != null) Execute("scene " + scene);
    }

    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "click": Click(w[1]); break;
            case "drag": Drag(w[1], Num(w[2]), Num(w[3]), w.Length > 4 ? Num(w[4]) : 0.5f); break;
            case "wait": Wait(Num(w[1])); break;
            case "show": Show(); break;
            case "scene": SceneManager.LoadScene(w[1]); Wait(0.1f); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Engine.RunFrame(FrameTime);
    }

    /// <summary>The first active object of that name that a touch can reach, or null with a line saying why.
    /// A touch passes through an object whose CanvasGroup (its own or a parent's) is not interactable
    /// or blocks no raycasts, or that is drawn at scale 0. As in Unity, a scene's new objects have
    /// started before a touch is handled.</summary>
    static GameObject Target(string name)
    {
        Engine.StartNew();
        var named = Engine.AllObjects().Where(g => g.name == name && g.activeInHierarchy).ToList();
        if (named.Count == 0) { Console.WriteLine("no active object named " + name); return null; }
        var go = named.FirstOrDefault(Reachable);
        if (go == null) Console.WriteLine("refused: " + name + " is locked or drawn at scale 0");
        return go;
    }

    static bool Reachable(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            var cg = t.GetComponent<CanvasGroup>();
            if (cg != null && (!cg.interactable || !cg.blocksRaycasts)) return false;
            if (t.localScale.x == 0 || t.localScale.y == 0) return false;
        }
        return true;
    }

    static void Click(string name)
    {
        var go = Target(name);
        if (go == null) return;
        var button = go.GetComponent<Button>();
        if (button != null && button.enabled) button.onClick.Invoke();
        go.GetComponent<EventTrigger>()?.OnPointerClick(new PointerEventData());
        Engine.RunFrame(FrameTime);
    }

    static void Drag(string name, float x, float y, float seconds)
    {
        var go = Target(name);
        if (go == null) return;
        var trigger = go.GetComponent<EventTrigger>();
        if (trigger == null) { Console.WriteLine(name + " takes no drag"); return; }
        var data = new PointerEventData();
        Input.mousePosition = go.transform.position;
        trigger.OnBeginDrag(data);
        Input.mousePosition = new Vector3(x, y, 0);
        // As the event system does, an object that went inactive gets no more drag events.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++)
        {
            if (go.activeInHierarchy) trigger.OnDrag(data);
            Engine.RunFrame(FrameTime);
        }
        if (go.activeInHierarchy) trigger.OnEndDrag(data);
        Engine.RunFrame(FrameTime);
    }

    static void Show()
    {
        foreach (var go in Engine.AllObjects().Where(g => g.activeInHierarchy))
        {
            var p = go.transform.position;
            string s = go.name + " " + p.x.ToString("0.#", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.#", CultureInfo.InvariantCulture);
            var img = go.GetComponent<Image>();
            if (img != null && img.sprite != null) s += " sprite=" + img.sprite.name;
            if (img != null && img.color != Color.white) s += " color=" + img.color;
            var text = go.GetComponent<Text>();
            if (text != null) s += " text=\"" + text.text + "\"";
            var cg = go.GetComponent<CanvasGroup>();
            if (cg != null && cg.alpha != 1) s += " alpha=" + cg.alpha.ToString("0.##", CultureInfo.InvariantCulture);
            if (cg != null && (!cg.interactable || !cg.blocksRaycasts)) s += " locked";
            if (go.transform.localScale != Vector3.one) s += " scale=" + go.transform.localScale;
            Console.WriteLine(s);
        }
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.All.OrderBy(k => k.Key).Select(k => k.Key + "=" + k.Value)));
    }
}
