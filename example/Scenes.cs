// Builds each scene in code, as the scene files would: objects with names a player can type, the
// managers' fields, and the wiring of buttons and drags to the methods the game offers.
using System;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VascoGames.MoreGames;

public static class Scenes
{
    static GameObject root;

    public static void Register()
    {
        Engine.scenes.Clear();
        Engine.scenes["menu"] = Menu;
    }

    // ---- helpers ----

    /// <summary>Starts a scene: its root stays inactive until Done, so Awake sees the fields set.</summary>
    static GameObject Begin(string name)
    {
        root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    static void Done() { root.SetActive(true); }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent((parent ?? root).transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    static Image Img(string name, GameObject parent = null, float x = 0, float y = 0, Sprite sprite = null, bool active = true)
    {
        var img = Obj(name, parent, x, y, active).Add<Image>();
        img.sprite = sprite;
        return img;
    }

    static Text Txt(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y).Add<Text>();
    }

    static GameObject Btn(string name, Action onClick, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = Obj(name, parent, x, y, active);
        go.Add<Image>();
        go.Add<Button>().onClick.AddListener(() => onClick());
        return go;
    }

    static AudioSource Snd(string name, GameObject parent = null) { return Obj(name, parent).Add<AudioSource>(); }

    static Sprite Spr(string name, float w = 1, float h = 1) { return new Sprite(name, w, h); }

    /// <summary>The switcher with its click, drop and finish sounds.</summary>
    static SwitchSceneCS Switcher()
    {
        var go = Obj("switcher");
        var settings = go.Add<SettingsManager>();
        settings.btnClickSnd = Snd("clickSnd", go);
        settings.dropSnd = Snd("dropSnd", go);
        settings.levelFinishSnd = Snd("finishSnd", go);
        return go.Add<SwitchSceneCS>();
    }

    /// <summary>A game scene's switcher with its home and restart buttons.</summary>
    static SwitchSceneCS GameSwitcher()
    {
        var sw = Switcher();
        Btn("homeBtn", () => sw.LoadLevel("menu"));
        Btn("restartBtn", () => sw.LoadCurrentScene());
        return sw;
    }

    // ---- scenes ----

    static void Menu()
    {
        Begin("menu");
        var menu = root.Add<MenuManager>();
        menu.TickArr = new GameObject[9];
        for (int i = 0; i < 9; i++) menu.TickArr[i] = Img("tick" + (i + 1), null, -400 + 100 * i, -300, Spr("tick"), false).gameObject;
        var sw = Switcher();
        string[] levels = { "veg-shop", "dressup", "cake", "sweet-shop", "cleaning-shop", "can", "cleanup", "hanger", "bathroom", "belt", "shelf", "shelf-six" };
        for (int i = 0; i < levels.Length; i++)
        {
            string level = levels[i];
            Btn(level, () => sw.LoadLevel(level), null, -550 + 100 * i, 0);
        }
        Obj("MoreGamesManager").Add<MoreGamesManager>();
        Obj("moreBtn", null, 500, 300).Add<MoreButtonClick>();

        var shop = Obj("shop");
        var purchaser = shop.Add<Purchaser>();
        var coins = shop.Add<PurchaseCoins>();
        purchaser.PrizeTxts = new[] { Txt("price1", shop), Txt("price2", shop) };
        coins.info_txt = new[] { Txt("info0", shop), Txt("info1", shop) };
        coins.okBtn = new GameObject[2];
        coins.yesBtn = new GameObject[2];
        coins.noBtn = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            coins.okBtn[i] = Obj("okBtn" + i, shop, 0, 0, false);
            coins.yesBtn[i] = Obj("yesBtn" + i, shop);
            coins.noBtn[i] = Obj("noBtn" + i, shop);
        }
        coins.removeAdsBtn = Btn("removeAdsBtn", coins.buyNoAds, shop, -100, 200);
        coins.unlockall_btn = Btn("unlockAllBtn", coins.buyUnlockAll, shop, 100, 200);
        Done();
    }
}
