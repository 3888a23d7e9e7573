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
        Engine.scenes["veg-shop"] = VegShop;
        Engine.scenes["billing-veg"] = BillingVeg;
        Engine.scenes["cash-veg"] = CashVeg;
        Engine.scenes["money"] = Money;
        Engine.scenes["checkout-veg"] = CheckoutVeg;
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

    /// <summary>Wires the pointer's begin-drag, drag and end-drag on the object; each gets the object.</summary>
    static GameObject Drags(this GameObject go, Action<GameObject> begin, Action<GameObject> drag, Action<GameObject> end)
    {
        var t = go.GetComponent<EventTrigger>() ?? go.Add<EventTrigger>();
        t.beginDrag = begin;
        t.drag = drag;
        t.endDrag = end;
        return go;
    }

    static CanvasGroup Group(this GameObject go, float alpha = 1, bool interactable = true, bool blocksRaycasts = true)
    {
        var cg = go.GetComponent<CanvasGroup>() ?? go.Add<CanvasGroup>();
        cg.alpha = alpha;
        cg.interactable = interactable;
        cg.blocksRaycasts = blocksRaycasts;
        return cg;
    }

    static Camera Cam() { return Obj("camera").Add<Camera>(); }

    static ParticleSystem Particle(string name) { return Obj(name).Add<ParticleSystem>(); }

    static Sprite[] Sprs(string prefix, int count, float w = 1, float h = 1)
    {
        var sprs = new Sprite[count];
        for (int i = 0; i < count; i++) sprs[i] = Spr(prefix + i, w, h);
        return sprs;
    }

    /// <summary>The four customers, inactive until their turn.</summary>
    static GameObject[] Chars(GameObject parent = null)
    {
        var chars = new GameObject[4];
        for (int i = 0; i < 4; i++) chars[i] = Img("char" + i, parent, 0, 0, Spr("char" + i), false).gameObject;
        return chars;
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

    // ---- the vegetable round ----

    static void VegShop()
    {
        Begin("veg-shop");
        var m = root.Add<RandItemManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.vegSprs = Sprs("veg", 24);
        m.bg = Img("bg", null, 0, 0, Spr("bg")).gameObject;
        m.rack1 = Obj("rack1", null, 0, 150);
        m.rack2 = Obj("rack2", null, 0, 0);
        m.btns = new GameObject[24];
        for (int i = 0; i < 24; i++)
        {
            int n = i;
            var veg = Img("veg" + n, n < 12 ? m.rack1 : m.rack2, -550 + 100 * (n % 12), 0, m.vegSprs[n]).gameObject;
            veg.Group();
            m.btns[n] = veg.Drags(null, _ => m.OnDrag(n), _ => m.HitTest());
        }
        int[] locked = { 0, 7, 10, 20, 19, 17 };
        m.rewardBtn = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            var veg = m.btns[locked[n]];
            m.rewardBtn[n] = Btn("reward" + n, () => m.rewardAdClick(n), veg.transform.parent.gameObject, veg.transform.localPosition.x + 20, 30, false);
        }
        m.btn1 = Obj("btn1", null, -550, 300).Drags(_ => m.MoveLeft(true), null, _ => m.MoveLeft(false));
        m.btn2 = Obj("btn2", null, 550, 300).Drags(_ => m.MoveRight(true), null, _ => m.MoveRight(false));
        m.dragObj = Img("dragObj", null, 0, 0, null, false).gameObject;
        m.basket = Img("basket", null, 400, -250, Spr("basket")).gameObject;
        m.basketProps = new GameObject[6];
        for (int i = 0; i < 6; i++) m.basketProps[i] = Img("basketProp" + i, m.basket, -50 + 20 * i, 10, null, false).gameObject;
        m.panel1 = Obj("panel1", null, -400, -250);
        m.panelProps = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            var prop = Img("panelProp" + i, m.panel1, -100 + 40 * i, 0).gameObject;
            prop.Add<ItemManager>().myPart = Img("tick", prop, 10, -10, Spr("tick"), false).gameObject;
            m.panelProps[i] = prop;
        }
        m.charPos1 = Obj("charPos1", null, -700, -100);
        m.charPos2 = Obj("charPos2", null, -300, -100);
        m.charPos3 = Obj("charPos3", null, 700, -100);
        m.customer = Obj("customer", null, -700, -100);
        m.chars.AddRange(Chars(m.customer));
        m.adPop1 = Obj("adPop1", null, 0, 0, false);
        Btn("playBtn", m.closeAndPlayAd, m.adPop1);
        m.adPop2 = Obj("adPop2", null, 0, 0, false);
        m.partcle = Particle("particle");
        m.rewardPart = Particle("rewardPart");
        m.revSnd = Snd("revSnd");
        m.nextBtn = Btn("nextBtn", () => sw.LoadLevel("billing-veg"), null, 500, -350, false);
        Done();
    }

    static void BillingVeg()
    {
        Begin("billing-veg");
        var m = root.Add<BillingVegManager>();
        var sw = GameSwitcher();
        m.cam = Cam();
        m.vegSp = Sprs("veg", 24);
        m.vegPacked = Sprs("packed", 24);
        m.veg = new int[6];
        m.vegWeight = new string[6];
        var basket = Obj("basket", null, -350, -150);
        var bag = Obj("bag", null, 300, -200);
        m.basketItem = new Transform[6];
        m.basket2Item = new Image[6];
        m.barTextFinal = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            var item = Img("basketItem" + i, basket, -75 + 30 * i, 0).gameObject;
            item.Group();
            m.basketItem[i] = item.transform;
            m.basket2Item[i] = Img("bagItem" + i, bag, 20 * (i - 2), 0, null, false);
            m.barTextFinal[i] = Txt("label", m.basket2Item[i].gameObject);
        }
        m.basketAni = Img("basketAnim", null, -200, 0, null, false).gameObject.Add<Animator>();
        m.machineItem = Img("machineItem", null, 0, 0).transform;
        m.machineItem.gameObject.Group(0, true, false);
        m.machineItem.gameObject.Drags(_ => m.bDragMachineItem(), _ => m.dragMachineItem(), _ => m.dropMachineItem());
        m.barCode2 = Img("barCode2", m.machineItem.gameObject, 0, -10, Spr("barcode"), false).transform;
        m.machineDisp = Txt("machineDisp", null, 0, -60);
        m.printBar = Obj("printBar", null, 0, 200, false).Add<Animator>();
        m.barCodeText = Txt("barCodeText", m.printBar.gameObject);
        m.maskBar = Img("maskBar", null, 0, 150, Spr("barcode")).transform;
        m.maskBar.gameObject.Group(1, false, true);
        m.maskBar.gameObject.Drags(_ => m.bdragBarCode(), _ => m.dragBarCode(), _ => m.dropBarCode());
        m.barCodeText2 = Txt("barCodeText2", m.maskBar.gameObject);
        m.buttons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject button = null;
            button = Btn("label" + i, () => m.printBarcode(button), null, -250 + 100 * i, 300);
            button.Group(1, false, true);
            m.buttons[i] = button;
        }
        m.buttons2 = new[] { Img("decoy0", null, 350, 300).gameObject, Img("decoy1", null, 450, 300).gameObject };
        m.ar = new[] { Obj("arrow0", null, 0, 250, false), Obj("arrow1", null, 0, 100, false), Obj("arrow2", null, 150, -100, false) };
        m.chars = Chars();
        m.stickSnd = Snd("stickSnd");
        m.printerSnd = Snd("printerSnd");
        m.RevSnd = Snd("revSnd");
        m.btnClickSnd = Snd("btnClickSnd");
        m.spark = Particle("spark");
        m.nextBtn = Btn("nextBtn", () => sw.LoadLevel("cash-veg"), null, 500, -350, false).transform;
        Done();
    }

    static void CashVeg()
    {
        Begin("cash-veg");
        var m = root.Add<CashVegManager>();
        var sw = GameSwitcher();
        m.cam = Cam();
        m.scanner = Img("scanner", null, 100, -100, Spr("scanner"), false).gameObject;
        m.basketItem = new Image[6];
        m.tableItem = new Image[6];
        m.barcode1 = new Text[6];
        m.barcode2 = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            m.tableItem[i] = Img("tableItem" + i, null, -200, -100, null, false);
            m.tableItem[i].gameObject.Drags(_ => m.bDragItem(), _ => m.dragItem(), _ => m.dropItem());
            m.barcode1[i] = Txt("barcode", m.tableItem[i].gameObject);
            m.basketItem[i] = Img("basketItem" + i, null, 105 + 20 * i, -100, null, false);
            m.barcode2[i] = Txt("barcode", m.basketItem[i].gameObject);
        }
        m.rateDisp = Txt("rateDisp", null, 0, 100);
        m.chars = Chars();
        m.revSnd = Snd("revSnd");
        m.scanSnd = Snd("scanSnd");
        m.spark = Particle("spark");
        m.nextBtn = Btn("nextBtn", () => sw.LoadLevel("money"), null, 500, -350, false);
        Done();
    }

    static void Money()
    {
        Begin("money");
        var m = root.Add<MoneyManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.settingsMngr = sw.GetComponent<SettingsManager>();
        m.rsVals = new[] { 1, 2, 5, 10, 20, 50 };
        m.moeneySprs = new Sprite[6];
        m.moneyies = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            m.moeneySprs[i] = Spr("rs" + m.rsVals[i]);
            m.moneyies[i] = Img("slot" + m.rsVals[i], null, -250 + 100 * i, 200, m.moeneySprs[i]).gameObject;
        }
        var coin = GameObject.CreatePrefab("coin");
        coin.Add<Image>();
        coin.Add<ItemManager>();
        coin.Group();
        coin.Drags(null, go => m.OnDrag(go), go => m.HitTest(go));
        m.moneyObj = coin;
        m.parentObj = Obj("coins", null, -200, -100).transform;
        m.barTxt = Txt("barTxt", null, 0, 300);
        m.partcle = Particle("particle");
        m.rew = Snd("rew");
        m.flowerP = Obj("flowerP", null, 0, 0, false);
        m.nextBtn = Btn("nextBtn", m.nextLevel, null, 500, -350, false);
        Done();
    }

    static void CheckoutVeg()
    {
        Begin("checkout-veg");
        var m = root.Add<checkoutVeg>();
        var sw = GameSwitcher();
        m.cam = Cam();
        m.bag = Img("bag", null, 300, -100, Spr("bag")).gameObject;
        m.tableItem = new Image[6];
        m.bagItem = new Image[6];
        m.barcode1 = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            m.tableItem[n] = Img("tableItem" + n, null, -400 + 60 * n, -100);
            m.tableItem[n].gameObject.Drags(_ => m.bDragItem(n), _ => m.dragItem(), _ => m.dropItem());
            m.barcode1[n] = Txt("barcode", m.tableItem[n].gameObject);
            m.bagItem[n] = Img("bagItem" + n, m.bag, -50 + 20 * n, 10, null, false);
        }
        m.hand = Img("hand", null, 0, 0, Spr("hand"), false).gameObject;
        m.chars = Chars();
        m.revSnd = Snd("revSnd");
        m.spark = Particle("spark");
        m.flower1 = Particle("flower1");
        m.flower2 = Particle("flower2");
        m.ad = Obj("ad", null, 0, 300, false);
        m.NextCustomerBtn = Btn("NextCustomerBtn", () => sw.LoadLevel("billing-veg"), null, 500, -250, false);
        m.nextBtn = Btn("nextBtn", () => sw.LoadLevel("menu"), null, 500, -350, false);
        Done();
    }
}
