// Builds each scene in code, as the scene files would: objects with names a player can type, the
// managers' fields, and the wiring of buttons and drags to the methods the game offers.
using System;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VascoGames.MoreGames;

/// <summary>
/// Static builder for every scene. The static root field holds the scene under construction, and
/// every helper that is given no parent attaches its object to that root. A builder must call Begin
/// before any helper and must end with Done, either directly or through a helper that calls it.
/// Managers are added to the root and have their fields filled before Done.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The scene currently being built. Begin replaces it, Obj falls back to it and Done activates
    /// it. A builder therefore has to finish its scene before any other builder calls Begin.
    /// </summary>
    static GameObject root;

    public static void Register()
    {
        // Clearing first removes any names that this list no longer sets. The indexer assignments
        // below would otherwise overwrite only the keys they name.
        Engine.scenes.Clear();
        Engine.scenes["menu"] = Menu;
        Engine.scenes["veg-shop"] = VegShop;
        Engine.scenes["billing-veg"] = BillingVeg;
        // Each entry is a parameterless action that builds its scene only when invoked. The veg
        // and clean cash scenes share CashSix and differ only in the manager type they add.
        Engine.scenes["cash-veg"] = () => CashSix("cash-veg", typeof(CashVegManager));
        Engine.scenes["money"] = Money;
        Engine.scenes["checkout-veg"] = CheckoutVeg;
        // Dressup returns with the root still inactive so that callers such as Cake can add
        // objects first. Nothing is added for plain dress-up, so Done follows at once. The 6 gives
        // the model six parts.
        Engine.scenes["dressup"] = () => { Dressup("dressup", "Dress", 6, "menu"); Done(); };
        Engine.scenes["cake"] = Cake;
        Engine.scenes["cake-box"] = CakeBox;
        Engine.scenes["cash-cake"] = () => CashOne("cash-cake", typeof(CashCakeManager));
        // The manager type is passed as it is named, and CheckoutOne adds it to the root by
        // reflection.
        Engine.scenes["checkout-cake"] = () => CheckoutOne("checkout-cake", typeof(checkoutCake));
        Engine.scenes["sweet-shop"] = SweetShop;
        Engine.scenes["cash-sweet"] = () => CashOne("cash-sweet", typeof(CashSweetManager));
        Engine.scenes["checkout-sweet"] = () => CheckoutOne("checkout-sweet", typeof(checkoutSweet));
        Engine.scenes["cleaning-shop"] = CleaningShop;
        Engine.scenes["can"] = Can;
        Engine.scenes["cleanup"] = Cleanup;
        Engine.scenes["hanger"] = Hanger;
        Engine.scenes["bathroom"] = Bathroom;
        Engine.scenes["belt"] = Belt;
        Engine.scenes["shelf"] = Shelf;
        Engine.scenes["shelf-six"] = ShelfSix;
        Engine.scenes["steps"] = Steps;
        Engine.scenes["cash-clean"] = () => CashSix("cash-clean", typeof(CashCleanManager));
        // CheckoutSix leaves the scene inactive so that callers can add to it. This scene adds
        // nothing, so Done follows straight away.
        Engine.scenes["checkout-clean"] = () => { SwitchSceneCS sw; CheckoutSix("checkout-clean", typeof(checkoutClean), out sw); Done(); };
    }

    // ---- helpers ----

    /// <summary>Starts a scene: its root stays inactive until Done, so Awake sees the fields set.</summary>
    static GameObject Begin(string name)
    {
        // The root itself gets no parent. Only objects made through Obj are hung under it.
        root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// Only the root's flag changes here. Objects created with active set to false keep their own
    /// flag and stay hidden until a manager shows them.
    /// </summary>
    static void Done() { root.SetActive(true); }

    /// <summary>
    /// Creates an empty object under parent, or under root when parent is null, placed at x,y in
    /// the parent's local space with z fixed at 0. For example, Obj("a", p, 100, 50) sits 100 right
    /// and 50 up from p's origin.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // The false argument keeps the local values rather than the world position. The next line
        // sets the local position explicitly in any case.
        go.transform.SetParent((parent ?? root).transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // The active flag is applied last, so an object created hidden still gets its parent and
        // its position.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A shorthand so that builders can chain component creation. The new() constraint limits T to
    /// components with a parameterless constructor.
    /// </summary>
    static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

    /// <summary>
    /// The sprite defaults to null, so many images start blank.
    /// </summary>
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

    /// <summary>
    /// The Image is added before the Button so that the button has a graphic.
    /// </summary>
    static GameObject Btn(string name, Action onClick, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = Obj(name, parent, x, y, active);
        go.Add<Image>();
        // The listener calls onClick when the button is clicked. Method-group arguments such as
        // coins.buyNoAds are bound to their target object at the moment Btn is called.
        go.Add<Button>().onClick.AddListener(() => onClick());
        return go;
    }

    /// <summary>The scene's next button, hidden until the game shows it.</summary>
    static GameObject NextBtn(Action onClick, float x = 500, float y = -350) { return Btn("nextBtn", onClick, null, x, y, false); }

    /// <summary>Wires the pointer's begin-drag, drag and end-drag on the object; each gets the object.</summary>
    static GameObject Drags(this GameObject go, Action<GameObject> begin, Action<GameObject> drag, Action<GameObject> end)
    {
        // Reusing an existing EventTrigger means that a second Drags call on the same object
        // replaces its handlers instead of adding another trigger.
        var t = go.GetComponent<EventTrigger>() ?? go.Add<EventTrigger>();
        // Each phase is overwritten, including with null. Many callers pass null for begin, which
        // leaves the object with only drag and end handlers.
        t.beginDrag = begin;
        t.drag = drag;
        t.endDrag = end;
        return go;
    }

    /// <summary>
    /// Gets or adds the object's CanvasGroup and sets all three values. For example, Group(0, true,
    /// false) makes an object invisible and interactable, but it does not block raycasts.
    /// </summary>
    static CanvasGroup Group(this GameObject go, float alpha = 1, bool interactable = true, bool blocksRaycasts = true)
    {
        var cg = go.GetComponent<CanvasGroup>() ?? go.Add<CanvasGroup>();
        cg.alpha = alpha;
        cg.interactable = interactable;
        cg.blocksRaycasts = blocksRaycasts;
        return cg;
    }

    /// <summary>
    /// The camera sits at the root's origin. Some builders do not store it in a field.
    /// </summary>
    static Camera Cam() { return Obj("camera").Add<Camera>(); }

    /// <summary>
    /// Particle systems are created under the root at its origin. Can reparents its own onto each
    /// step.
    /// </summary>
    static ParticleSystem Particle(string name) { return Obj(name).Add<ParticleSystem>(); }

    /// <summary>
    /// Names run from prefix plus 0 upward. For example, Sprs("veg", 3) gives veg0, veg1 and veg2,
    /// all with the same w and h. A count of 0 gives an empty array.
    /// </summary>
    static Sprite[] Sprs(string prefix, int count, float w = 1, float h = 1)
    {
        var sprs = new Sprite[count];
        for (int i = 0; i < count; i++) sprs[i] = Spr(prefix + i, w, h);
        return sprs;
    }

    /// <summary>The four customers, inactive until their turn.</summary>
    static GameObject[] Chars(GameObject parent = null)
    {
        // Exactly four customers, char0 to char3, are stacked at the parent's origin. Each uses
        // the sprite of the same name.
        var chars = new GameObject[4];
        for (int i = 0; i < 4; i++) chars[i] = Img("char" + i, parent, 0, 0, Spr("char" + i), false).gameObject;
        return chars;
    }

    static AudioSource Snd(string name, GameObject parent = null) { return Obj(name, parent).Add<AudioSource>(); }

    /// <summary>
    /// Each call creates a new Sprite object, so two calls with the same name give two separate
    /// sprites.
    /// </summary>
    static Sprite Spr(string name, float w = 1, float h = 1) { return new Sprite(name, w, h); }

    /// <summary>The switcher with its click, drop and finish sounds.</summary>
    static SwitchSceneCS Switcher()
    {
        // The settings sounds are children of the switcher. The settings fields are filled before
        // SwitchSceneCS is added, and builders that need SettingsManager later read it from the
        // switcher with GetComponent.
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
        // Both buttons sit at the root's origin and act through the switcher captured here.
        Btn("homeBtn", () => sw.LoadLevel("menu"));
        Btn("restartBtn", () => sw.LoadCurrentScene());
        return sw;
    }

    // ---- scenes ----

    static void Menu()
    {
        // Builds the main menu: level buttons, completion ticks, the more-games entry and the
        // purchase shop.
        Begin("menu");
        var menu = root.Add<MenuManager>();
        // Nine hidden ticks named tick1 to tick9 run from x -400 to 400 in steps of 100 at y -300.
        menu.TickArr = new GameObject[9];
        for (int i = 0; i < 9; i++) menu.TickArr[i] = Img("tick" + (i + 1), null, -400 + 100 * i, -300, Spr("tick"), false).gameObject;
        var sw = Switcher();
        // Twelve level buttons run from x -550 for the first to 550 for the last.
        string[] levels = { "veg-shop", "dressup", "cake", "sweet-shop", "cleaning-shop", "can", "cleanup", "hanger", "bathroom", "belt", "shelf", "shelf-six" };
        for (int i = 0; i < levels.Length; i++)
        {
            // Copying into a variable declared inside the loop body gives each lambda its own
            // name. A lambda that captured i would read it only when clicked, after the loop had
            // finished.
            string level = levels[i];
            Btn(level, () => sw.LoadLevel(level), null, -550 + 100 * i, 0);
        }
        // Both more-games objects get their components but no wiring from this builder.
        Obj("MoreGamesManager").Add<MoreGamesManager>();
        Obj("moreBtn", null, 500, 300).Add<MoreButtonClick>();

        // Purchaser and PurchaseCoins share one object. Their texts and buttons are children of
        // it.
        var shop = Obj("shop");
        var purchaser = shop.Add<Purchaser>();
        var coins = shop.Add<PurchaseCoins>();
        purchaser.PrizeTxts = new[] { Txt("price1", shop), Txt("price2", shop) };
        coins.info_txt = new[] { Txt("info0", shop), Txt("info1", shop) };
        coins.okBtn = new GameObject[2];
        coins.yesBtn = new GameObject[2];
        coins.noBtn = new GameObject[2];
        // The arrays are index-aligned with info_txt. Both ok buttons start hidden, while the yes
        // and no objects start visible. None of these six gets a click handler here.
        for (int i = 0; i < 2; i++)
        {
            coins.okBtn[i] = Obj("okBtn" + i, shop, 0, 0, false);
            coins.yesBtn[i] = Obj("yesBtn" + i, shop);
            coins.noBtn[i] = Obj("noBtn" + i, shop);
        }
        // The buy methods are bound to the coins component created above, so it must exist before
        // these buttons are made.
        coins.removeAdsBtn = Btn("removeAdsBtn", coins.buyNoAds, shop, -100, 200);
        coins.unlockall_btn = Btn("unlockAllBtn", coins.buyUnlockAll, shop, 100, 200);
        Done();
    }

    // ---- the vegetable round ----

    static void VegShop()
    {
        Begin("veg-shop");
        // Fields are filled while the root is inactive, following the rule stated on Begin.
        var m = root.Add<RandItemManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        // There are 24 sprites, veg0 to veg23. BillingVeg builds the same set with the same names.
        m.vegSprs = Sprs("veg", 24);
        m.bg = Img("bg", null, 0, 0, Spr("bg")).gameObject;
        m.rack1 = Obj("rack1", null, 0, 150);
        m.rack2 = Obj("rack2", null, 0, 0);
        m.btns = new GameObject[24];
        for (int i = 0; i < 24; i++)
        {
            // A per-iteration copy, so that each drag handler reports its own vegetable index.
            int n = i;
            // The first twelve go on rack1 and the rest on rack2, with x = -550 + 100*(n%12). For
            // example, n = 13 lands on rack2 at x -450.
            var veg = Img("veg" + n, n < 12 ? m.rack1 : m.rack2, -550 + 100 * (n % 12), 0, m.vegSprs[n]).gameObject;
            veg.Group();
            // There is no begin handler. Drag passes the index and end calls HitTest with no
            // argument. The returned object is stored as the vegetable's button.
            m.btns[n] = veg.Drags(null, _ => m.OnDrag(n), _ => m.HitTest());
        }
        // The vegetables that carry a reward button. Position n in this list is what rewardAdClick
        // receives, not the vegetable index, so reward 2 belongs to veg10.
        int[] locked = { 0, 7, 10, 20, 19, 17 };
        m.rewardBtn = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            var veg = m.btns[locked[n]];
            // The button shares its vegetable's rack, sits 20 to the right of it and uses a fixed
            // y of 30. For example, veg20 is on rack2 at x = -550 + 100*8 = 250, so its reward
            // sits at 270,30.
            m.rewardBtn[n] = Btn("reward" + n, () => m.rewardAdClick(n), veg.transform.parent.gameObject, veg.transform.localPosition.x + 20, 30, false);
        }
        // These objects have no Button. Holding is reported through drag begin, which passes true,
        // and drag end, which passes false.
        m.btn1 = Obj("btn1", null, -550, 300).Drags(_ => m.MoveLeft(true), null, _ => m.MoveLeft(false));
        m.btn2 = Obj("btn2", null, 550, 300).Drags(_ => m.MoveRight(true), null, _ => m.MoveRight(false));
        // Adds the shared counter layout with six list entries.
        Counter(m, 6);
        m.adPop1 = Obj("adPop1", null, 0, 0, false);
        // The play button is a child of adPop1, so it can be seen only while that popup is shown.
        Btn("playBtn", m.closeAndPlayAd, m.adPop1);
        m.adPop2 = Obj("adPop2", null, 0, 0, false);
        m.partcle = Particle("particle");
        m.rewardPart = Particle("rewardPart");
        m.revSnd = Snd("revSnd");
        m.nextBtn = NextBtn(() => sw.LoadLevel("billing-veg"));
        Done();
    }

    static void BillingVeg()
    {
        Begin("billing-veg");
        var m = root.Add<BillingVegManager>();
        var sw = GameSwitcher();
        m.cam = Cam();
        // Two sprite sets are index-aligned: vegSp[i] and vegPacked[i] belong to the same
        // vegetable.
        m.vegSp = Sprs("veg", 24);
        m.vegPacked = Sprs("packed", 24);
        // These are six empty slots: the ints start at zero and the strings start as null.
        m.veg = new int[6];
        m.vegWeight = new string[6];
        var basket = Obj("basket", null, -350, -150);
        var bag = Obj("bag", null, 300, -200);
        m.basketItem = new Transform[6];
        m.basket2Item = new Image[6];
        m.barTextFinal = new Text[6];
        // Basket items run from x -75 to 75. Bag items sit at 20*(i-2), from -40 to 60, start
        // hidden and each has its own label text.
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
        // The machine item starts invisible but interactable, and it does not block raycasts.
        m.machineItem.gameObject.Group(0, true, false);
        // All three drag phases call machine-item methods with no argument, so the manager tracks
        // on its own what is being dragged.
        m.machineItem.gameObject.Drags(_ => m.bDragMachineItem(), _ => m.dragMachineItem(), _ => m.dropMachineItem());
        // The second barcode is a hidden child of the machine item, so it moves with that item.
        m.barCode2 = Img("barCode2", m.machineItem.gameObject, 0, -10, Spr("barcode"), false).transform;
        m.machineDisp = Txt("machineDisp", null, 0, -60);
        m.printBar = Obj("printBar", null, 0, 200, false).Add<Animator>();
        m.barCodeText = Txt("barCodeText", m.printBar.gameObject);
        m.maskBar = Img("maskBar", null, 0, 150, Spr("barcode")).transform;
        // The mask bar is visible and blocks raycasts, but it is not interactable.
        m.maskBar.gameObject.Group(1, false, true);
        m.maskBar.gameObject.Drags(_ => m.bdragBarCode(), _ => m.dragBarCode(), _ => m.dropBarCode());
        m.barCodeText2 = Txt("barCodeText2", m.maskBar.gameObject);
        m.buttons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The variable is declared null before it is assigned so that the lambda can pass the
            // button itself. The lambda reads the variable at click time, after the assignment.
            // Declaring it inside the loop gives each iteration its own variable.
            GameObject button = null;
            button = Btn("label" + i, () => m.printBarcode(button), null, -250 + 100 * i, 300);
            // The label buttons are visible but start non-interactable.
            button.Group(1, false, true);
            m.buttons[i] = button;
        }
        // Two plain images without click handlers are kept alongside the label buttons.
        m.buttons2 = new[] { Img("decoy0", null, 350, 300).gameObject, Img("decoy1", null, 450, 300).gameObject };
        m.ar = new[] { Obj("arrow0", null, 0, 250, false), Obj("arrow1", null, 0, 100, false), Obj("arrow2", null, 150, -100, false) };
        m.chars = Chars();
        m.stickSnd = Snd("stickSnd");
        m.printerSnd = Snd("printerSnd");
        m.RevSnd = Snd("revSnd");
        m.btnClickSnd = Snd("btnClickSnd");
        m.spark = Particle("spark");
        // Only the next button's Transform is stored here.
        m.nextBtn = NextBtn(() => sw.LoadLevel("cash-veg")).transform;
        Done();
    }

    static void Money()
    {
        Begin("money");
        var m = root.Add<MoneyManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        // The manager reads the SettingsManager that Switcher added to the same object as the
        // switcher.
        m.settingsMngr = sw.GetComponent<SettingsManager>();
        // Values, sprites and slots share one index. For example, i = 3 gives value 10, sprite
        // rs10 and slot10 at x -250 + 300 = 50.
        m.rsVals = new[] { 1, 2, 5, 10, 20, 50 };
        m.moeneySprs = new Sprite[6];
        m.moneyies = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            m.moeneySprs[i] = Spr("rs" + m.rsVals[i]);
            m.moneyies[i] = Img("slot" + m.rsVals[i], null, -250 + 100 * i, 200, m.moeneySprs[i]).gameObject;
        }
        // The coin template comes from CreatePrefab rather than Obj, so it is not a child of root.
        var coin = GameObject.CreatePrefab("coin");
        coin.Add<Image>();
        coin.Add<ItemManager>();
        coin.Group();
        // The handlers take the dragged object as an argument, not an index, so they do not depend
        // on which coin is being dragged.
        coin.Drags(null, go => m.OnDrag(go), go => m.HitTest(go));
        m.moneyObj = coin;
        m.parentObj = Obj("coins", null, -200, -100).transform;
        m.barTxt = Txt("barTxt", null, 0, 300);
        m.partcle = Particle("particle");
        m.rew = Snd("rew");
        m.flowerP = Obj("flowerP", null, 0, 0, false);
        // This next button calls the manager's nextLevel instead of loading a fixed scene name.
        m.nextBtn = NextBtn(m.nextLevel);
        Done();
    }

    // ---- dress-up and the cake ----

    /// <summary>A DressupManager scene: the model's parts, the part buttons (panel2), each part's two
    /// groups of four draggable items (panel3), the two reward badges, done and next.</summary>
    static DressupManager Dressup(string name, string mode, int parts, string next)
    {
        Begin(name);
        var m = root.Add<DressupManager>();
        var sw = GameSwitcher();
        // The mode string sets both mode fields, and below it also forms the lower-cased prefix of
        // the sprite names.
        m.gameMode = mode;
        m.levelMode = mode;
        m.myCamera = Cam();
        m.hitAmnt = 50;
        // One zeroed entry per model part.
        m.finalCheckAry = new int[parts];
        m.model = Obj("model");
        m.modelParts = new GameObject[parts];
        var props = new Sprite[parts][];
        for (int n = 0; n < parts; n++)
        {
            // Parts stack from y 200 downward in steps of 80, so part 5 sits at -200. All of them
            // start hidden.
            m.modelParts[n] = Img("modelPart" + n, m.model, 0, 200 - 80 * n, null, false).gameObject;
            // Eight sprites per part named lowercase mode, part and an underscore. For example,
            // mode Dress and part 2 give dress2_0 to dress2_7.
            props[n] = Sprs(mode.ToLower() + n + "_", 8);
        }
        // props[3] is read unconditionally and props[5] is read whenever parts is over 4. The only
        // counts this works with are therefore 4 or 6, and the callers use exactly those.
        m.props0Sprs = props[0]; m.props1Sprs = props[1]; m.props2Sprs = props[2]; m.props3Sprs = props[3];
        if (parts > 4) { m.props4Sprs = props[4]; m.props5Sprs = props[5]; }

        m.panel2 = Obj("panel2", null, -550, 0);
        m.panel2.Add<Animator>();
        m.panel2G1 = Obj("panel2G1", m.panel2);
        m.panel2G2 = Obj("panel2G2", m.panel2, 0, 0, false);
        // The first three part buttons go in panel2G1 and the rest go in the hidden panel2G2, at y
        // 200 - 100*(n%3). For example, part 4 is in G2 at y 100.
        for (int i = 0; i < parts; i++)
        {
            int n = i;
            Btn("partBtn" + n, () => m.ShowPanel3Parts(n), n < 3 ? m.panel2G1 : m.panel2G2, 0, 200 - 100 * (n % 3));
        }
        // Next shows the second group and Back the first. Both are children of panel2 itself, so
        // they stay visible whichever group is shown.
        Btn("panel2Next", () => m.ShowPanel2G(1), m.panel2, 0, -150);
        Btn("panel2Back", () => m.ShowPanel2G(0), m.panel2, 0, 300);

        m.panel3 = Obj("panel3", null, -400, 0, false);
        m.panel3.Add<Animator>();
        m.Panel3Parts = new GameObject[parts];
        for (int n = 0; n < parts; n++)
        {
            // Each part holds two groups of four items. Item i goes in group1 when i < 4 and
            // otherwise in group2, at y 150 - 100*(i%4), so item 5 is in group2 at y 50.
            var part = Obj("part" + n, m.panel3, 0, 0, false);
            var g1 = Obj("group1", part);
            var g2 = Obj("group2", part);
            for (int i = 0; i < 8; i++)
            {
                var item = Img("item" + n + "_" + i, i < 4 ? g1 : g2, 0, 150 - 100 * (i % 4), props[n][i]).gameObject;
                item.Group();
                var im = item.Add<ItemManager>();
                // The item's part and its index 0 to 7 are kept on it. The drag handlers receive
                // the object and can read them from there.
                im.myGroup = n;
                im.myID = i;
                item.Drags(null, go => m.OnDrag(go), go => m.EndDrag(go));
            }
            m.Panel3Parts[n] = part;
        }
        // Four, matching the number of items in each group.
        m.curChilLength = 4;
        // The up button starts hidden and the down button visible.
        m.p3BtnUp = Btn("p3BtnUp", () => m.ShowCurrentP3Group(0), m.panel3, 0, 250, false);
        m.p3BtnDown = Btn("p3BtnDown", () => m.ShowCurrentP3Group(1), m.panel3, 0, -250);
        // The same self-reference pattern as the label buttons: each reward button passes itself
        // to rewardAdClick.
        GameObject reward1 = null, reward2 = null;
        m.reward1 = reward1 = Btn("reward1", () => m.rewardAdClick(reward1), m.panel3, 0, 0, false);
        m.reward2 = reward2 = Btn("reward2", () => m.rewardAdClick(reward2), m.panel3, 0, 0, false);
        m.adPop1 = Obj("adPop1", null, 0, 0, false);
        Btn("playBtn", m.closeAndPlayAd, m.adPop1);
        m.adPop2 = Obj("adPop2", null, 0, 0, false);
        // The done button starts hidden.
        m.doneBtn = Btn("doneBtn", m.FromDone, null, 500, 300, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel(next));
        m.ad = Obj("ad", null, 0, 300, false);
        m.partcle = Particle("particle");
        m.flower1 = Particle("flower1");
        m.flower2 = Particle("flower2");
        m.rewardPart = Particle("rewardPart");
        m.revSnd = Snd("revSnd");
        m.btnSnd = Snd("btnSnd");
        // Returns with the root still inactive. The caller adds its extras and then calls Done.
        return m;
    }

    static void Cake()
    {
        var m = Dressup("cake", "Cake", 4, "cake-box");
        // Toppings are placed under the model, 250 up, so they move with it.
        m.parentObj = Obj("toppings", m.model, 0, 250).transform;
        m.objs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Four topping templates with half-size sprites are made outside the root, and objs[i]
            // holds topping i.
            var topping = GameObject.CreatePrefab("topping" + i);
            topping.Add<Image>().sprite = Spr("topping" + i, 0.5f, 0.5f);
            m.objs[i] = topping;
            GameObject button = null;
            // Each button passes itself to CreateGameObject. Its ItemManager's myID equals i, the
            // index of the topping it stands for.
            button = Btn("toppingBtn" + i, () => m.CreateGameObject(button), null, 300, 200 - 100 * i);
            button.Add<ItemManager>().myID = i;
        }
        Done();
    }

    static void CakeBox()
    {
        var m = Dressup("cake-box", "CakeBox", 4, "cash-cake");
        // The cake box reuses the Dressup layout but hides the model and the part panel.
        m.model.SetActive(false);
        m.panel2.SetActive(false);
        m.dummyModel = Obj("dummyModel");
        m.dummyModelParts = new Image[4];
        // Four visible layers are stacked at the same spacing that Dressup gives the model parts.
        for (int i = 0; i < 4; i++) m.dummyModelParts[i] = Img("cakeLayer" + i, m.dummyModel, 0, 200 - 80 * i);
        Btn("boxBtn", m.ShoeCakeBox, null, 300, -300);
        Done();
    }

    /// <summary>Four images of the cake's layers on a parent.</summary>
    static Image[] Layers(string prefix, GameObject parent)
    {
        var layers = new Image[4];
        // All four layers sit at the parent's origin, are visible and have no sprite.
        for (int i = 0; i < 4; i++) layers[i] = Img(prefix + i, parent, 0, 0);
        return layers;
    }


    /// <summary>A shop's counter: the customer's list (panelProps with ticks), the basket, the
    /// dragged copy and the four customers walking in from charPos1 to charPos2.</summary>
    static void Counter(dynamic m, int count)
    {
        // m is dynamic, so every field name below is looked up at run time. Any manager passed
        // here must have all of them, and chars must already hold a collection that supports
        // AddRange.
        m.dragObj = Img("dragObj", null, 0, 0, null, false).gameObject;
        // The basket is kept in a typed local so that the calls that use it as a parent are bound
        // at compile time.
        GameObject basket = Img("basket", null, 400, -250, Spr("basket")).gameObject;
        m.basket = basket;
        var basketProps = new GameObject[count];
        var panelProps = new GameObject[count];
        GameObject panel1 = Obj("panel1", null, -400, -250);
        for (int i = 0; i < count; i++)
        {
            // The x offsets centre the rows on count. With 6, basket props run from -60 to 40 and
            // panel props from -120 to 80. With 4, they run from -40 to 20 and from -80 to 40.
            basketProps[i] = Img("basketProp" + i, basket, -10 * count + 20 * i, 10, null, false).gameObject;
            var prop = Img("panelProp" + i, panel1, -20 * count + 40 * i, 0).gameObject;
            // Each list entry's ItemManager points at its own hidden tick.
            prop.Add<ItemManager>().myPart = Img("tick", prop, 10, -10, Spr("tick"), false).gameObject;
            panelProps[i] = prop;
        }
        m.basketProps = basketProps;
        m.panelProps = panelProps;
        m.panel1 = panel1;
        m.charPos1 = Obj("charPos1", null, -700, -100);
        m.charPos2 = Obj("charPos2", null, -300, -100);
        // charPos3 lies off-screen on the right. The customer starts at charPos1's spot.
        m.charPos3 = Obj("charPos3", null, 700, -100);
        GameObject customer = Obj("customer", null, -700, -100);
        m.customer = customer;
        // The four customers are children of customer, so moving customer moves them all.
        m.chars.AddRange(Chars(customer));
    }

    // ---- the sweet shop and the cleaning shop ----

    static void SweetShop()
    {
        Begin("sweet-shop");
        var m = root.Add<SweetCollectManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        // Twelve sweets in one row at y 150, from x -550 to 550.
        m.itemSprs = Sprs("sweet", 12);
        m.btns = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            int n = i;
            var sweet = Img("sweet" + n, null, -550 + 100 * n, 150, m.itemSprs[n]).gameObject;
            sweet.Group();
            m.btns[n] = sweet.Drags(null, _ => m.OnDrag(n), _ => m.HitTest());
        }
        // Four list entries at the counter, not six as in VegShop.
        Counter(m, 4);
        m.partcle = Particle("particle");
        m.revSnd = Snd("revSnd");
        m.nextBtn = NextBtn(() => sw.LoadLevel("cash-sweet"));
        Done();
    }

    static void CleaningShop()
    {
        Begin("cleaning-shop");
        var m = root.Add<CleaningManager>();
        var sw = GameSwitcher();
        m.cam = Cam();
        // A grey colour and a pure green colour set for the manager.
        m.myColor = new Color(0.5f, 0.5f, 0.5f);
        m.gColor = new Color(0, 1, 0);
        m.itemSp = Sprs("clean", 19);
        m.standItem = new Image[19];
        m.dragI = Obj("dragI", null, 0, 0, false);
        m.dragItem4 = new GameObject[19];
        for (int i = 0; i < 19; i++)
        {
            int n = i;
            // Ten per row. For example, n = 13 gives x -450 + 300 = -150 and y 250 - 100 = 150.
            float x = -450 + 100 * (n % 10), y = 250 - 100 * (n / 10);
            m.standItem[n] = Img("standItem" + n, null, x, y, m.itemSp[n]);
            // Heights grow with the index: item 0 is 60 by 40 and item 18 is 60 by 58.
            m.standItem[n].GetComponent<RectTransform>().sizeDelta = new Vector2(60, 40 + n);
            // Each draggable copy shares the stand item's spot and sprite but lives under dragI.
            // dragI starts hidden, so all the copies start hidden with it.
            var item = Img("shelfItem" + n, m.dragI, x, y, m.itemSp[n]).gameObject;
            item.Group();
            m.dragItem4[n] = item.Drags(_ => m.bDragItem2(n), _ => m.dragItem2(), _ => m.dropItem2());
            // One zero per item is appended to each list. The manager must already have created
            // the lists.
            m.arr1.Add(0);
            m.arr4.Add(0);
        }
        // Stand items that carry a reward button. rewardAdClick receives the position in this
        // list.
        int[] locked = { 2, 13, 17, 12, 8, 4 };
        m.rewardBtn = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            // The stand item's position is read and used as a local offset under dragI. For
            // example, with stand 13 at -150,150 the button lands at -130,180.
            var spot = m.standItem[locked[n]].transform.position;
            m.rewardBtn[n] = Btn("reward" + n, () => m.rewardAdClick(n), m.dragI, spot.x + 20, spot.y + 30);
        }
        m.tray = Obj("tray", null, -300, -250).Add<Animator>();
        m.trayItem = new Image[7];
        for (int i = 0; i < 7; i++)
        {
            m.trayItem[i] = Img("trayItem" + i, m.tray.gameObject, -150 + 50 * i, 0);
            // Begin passes the tray item. Drag and end take no argument.
            m.trayItem[i].gameObject.Drags(go => m.bDragItem(go), _ => m.dragItem(), _ => m.dropItem());
            // One zero per tray item, so arr2 gains seven entries.
            m.arr2.Add(0);
        }
        m.tray2 = Obj("tray2", null, -300, 350).Add<Animator>();
        m.trayItem2 = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            m.trayItem2[i] = Img("wanted" + i, m.tray2.gameObject, -125 + 50 * i, 0);
            // Every wanted item gets a hidden tick. tick2 receives a null for each one so that
            // both lists keep the same indices.
            m.tick.Add(Img("tick", m.trayItem2[i].gameObject, 10, -10, Spr("tick"), false).gameObject);
            m.tick2.Add(null);
        }
        m.girlPosInObj = Obj("girlPosIn", null, -500, -100);
        m.girlPosOutObj = Obj("girlPosOut", null, -800, -100);
        // The girl starts at the girlPosOut spot.
        m.girlChar = Img("girlChar", null, -800, -100, Spr("girl")).gameObject;
        m.charPos1Obj = Obj("charPos1", null, -700, -100);
        m.charPos2Obj = Obj("charPos2", null, -300, -100);
        m.charPos3Obj = Obj("charPos3", null, 700, -100);
        // The guest starts at charPos1's spot and carries the four customers as children.
        m.guestChar = Obj("guestChar", null, -700, -100);
        m.chars.AddRange(Chars(m.guestChar));
        m.basket = Img("basket", null, 400, -250, Spr("basket")).gameObject;
        m.basketItem = new GameObject[6];
        // Basket items run from x -50 to 50 and start hidden.
        for (int i = 0; i < 6; i++) m.basketItem[i] = Img("basketItem" + i, m.basket, -50 + 20 * i, 10, null, false).gameObject;
        m.dummy = Img("dummy", null, 400, 0).gameObject;
        m.popup = Obj("popup", null, 0, 0, false);
        m.adPop1 = Obj("adPop1", null, 0, 0, false);
        Btn("playBtn", m.closeAndPlayAd, m.adPop1);
        m.adPop2 = Obj("adPop2", null, 0, 0, false);
        m.Spark = Particle("spark");
        m.rewardPart = Particle("rewardPart");
        m.revSnd = Snd("revSnd");
        m.nextBtn = NextBtn(() => sw.LoadLevel("cash-clean"));
        Done();
    }

    // ---- the can, the cleanup and the claw machine ----

    /// <summary>The can's three patterns: each slot is named by its layer and belongs to a group;
    /// each paint is named "colour-slot-group".</summary>
    static readonly string[][] canSlots = { new[] { "1-0", "2-0", "3-0" }, new[] { "1-0", "2-1", "3-0" }, new[] { "1-0", "1-0", "2-0" } };
    /// <summary>
    /// Only the colour before the first dash picks the paint's sprite. For example, blue-1-0 uses
    /// sprite blue, while the whole string becomes the object's name.
    /// </summary>
    static readonly string[][] canPaints = { new[] { "red-0-0", "blue-1-0", "green-2-0" }, new[] { "red-0-0", "blue-0-1" }, new[] { "gold-0-0" } };

    static void Can()
    {
        Begin("can");
        var m = root.Add<CanManager>();
        var sw = GameSwitcher();
        // The camera is created but not kept in a field.
        Cam();
        m.btnPopup = Obj("btnPopup");
        m.patterns = new GameObject[3];
        for (int p = 0; p < 3; p++)
        {
            int n = p;
            // The pattern buttons sit at x -200, 0 and 200 inside btnPopup.
            Btn("pattern" + n, () => m.ChoosePattern(n), m.btnPopup, -200 + 200 * n, 0);
            // Each pattern gets its own hidden drag step under the root, along with its own drag
            // manager, hand, particles and sounds.
            var step = Obj("pattern" + n + "Step", null, 0, 0, false);
            step.Group();
            var d = step.Add<SimpleDragManager>();
            d.levelMode = "Can";
            d.isDefaultStart = true;
            d.hitValue = 30;
            d.runObj = Img("runObj", step, 0, 0, null, false).gameObject;
            d.runObj.Group();
            d.hand = Img("hand", step, 0, 0, Spr("hand"), false).gameObject;
            d.rewP = Particle("rewP");
            // The particle is created under root and then moved under the step.
            d.rewP.transform.SetParent(step.transform);
            d.revSnd = Snd("revSnd", step);
            d.btnClickSnd = Snd("btnClickSnd", step);
            d.dragObjsParent = Obj("paints", step, -400, 0);
            for (int i = 0; i < canPaints[n].Length; i++)
            {
                // Paints stack at y 100, 0 and -100 in a container 400 to the left of the step.
                var paint = Img(canPaints[n][i], d.dragObjsParent, 0, 100 - 100 * i, Spr(canPaints[n][i].Split('-')[0])).gameObject;
                paint.Group();
                paint.Drags(go => d.BeginDragGroup(go), _ => d.Drag(), _ => d.EndDragGroup());
            }
            d.EndObjParent = Obj("canSlots", step, 0, 0);
            var groups = new[] { new System.Collections.Generic.List<GameObject>(), new System.Collections.Generic.List<GameObject>() };
            for (int i = 0; i < canSlots[n].Length; i++)
            {
                string[] slot = canSlots[n][i].Split('-');
                // y comes from the layer: layer 1 is at -100, 2 at 0 and 3 at 100. x is 100 only
                // for a layer-1 slot after the first. In pattern 2, the second 1-0 slot therefore
                // sits at 100,-100 beside the first. Slot names are just the layer digit, so they
                // can repeat.
                var go = Img(slot[0], d.EndObjParent, (i > 0 && slot[0] == "1" ? 100 : 0), -100 + 100 * (int.Parse(slot[0]) - 1), null, false).gameObject;
                // The group digit must be 0 or 1, because there are two lists.
                groups[int.Parse(slot[1])].Add(go);
            }
            // Only pattern 1 has a group-1 slot. Patterns 0 and 2 get an empty group1 array.
            d.group0EndObjs = groups[0].ToArray();
            d.group1EndObjs = groups[1].ToArray();
            // Finishing any one of the steps calls the level's completion method.
            d.OnComplete.AddListener(m.LevelFinished);
            m.patterns[n] = step;
        }
        m.revSnd = Snd("revSnd");
        m.btnClickSnd = Snd("btnClickSnd");
        m.finishSnd = Snd("finishSnd");
        m.floweP = Obj("floweP", null, 0, 0, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"));
        Done();
    }

    static void Cleanup()
    {
        Begin("cleanup");
        var m = root.Add<CleanupManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.propsPanel = Obj("propsPanel", null, -300, -250);
        m.dustpin = Img("dustpin", null, 400, -250, Spr("dustpin")).gameObject;
        // The bin's text sits 60 above it.
        m.dustpinTxt = Txt("dustpinTxt", m.dustpin, 0, 60);
        m.panelProps = new GameObject[8];
        m.dustpinProps = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight rubbish items run from x -210 to 210 in steps of 60, each with myID set to its
            // index.
            var rubbish = Img("rubbish" + i, m.propsPanel, -210 + 60 * i, 0, Spr("rubbish" + i)).gameObject;
            rubbish.Add<ItemManager>().myID = i;
            m.panelProps[i] = rubbish.Drags(go => m.BeginDrag(go), go => m.OnDrag(go), go => m.PunInDustpin(go));
            // Each binned copy is hidden at the bin's origin and uses the same sprite as its
            // rubbish item.
            m.dustpinProps[i] = Img("binned" + i, m.dustpin, 0, 0, Spr("rubbish" + i), false).gameObject;
        }
        // Makes count images named name plus index, all using the sprite named name, at x -200 +
        // 100*i and the given y, with the given alpha.
        Func<string, int, float, float, GameObject[]> marks = (name, count, y, alpha) =>
        {
            var objs = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                objs[i] = Img(name + i, null, -200 + 100 * i, y, Spr(name)).gameObject;
                objs[i].Group(alpha);
            }
            return objs;
        };
        m.dusts = marks("dust", 5, 0, 1);
        m.soils1 = marks("stain", 5, 100, 1);
        // Drops start fully transparent, while the other marks start opaque. There are only four
        // water marks.
        m.drops = marks("drop", 5, 100, 0);
        m.soils = marks("soil", 5, -100, 1);
        m.waters = marks("water", 4, 200, 1);
        // Five flags, all starting false.
        m.isCleared = new bool[5];
        m.panel3 = Obj("panel3", null, -550, 0, false);
        m.objBtns = new GameObject[5];
        m.objs = new GameObject[5];
        m.popups = new GameObject[5];
        m.progressBarObjSprs = new Sprite[5];
        string[] tools = { "vacuum", "spray", "wiper", "brush", "mop" };
        for (int i = 0; i < 5; i++)
        {
            int n = i;
            m.objBtns[n] = Btn(tools[n] + "Btn", () => m.ShowObjs(n), m.panel3, 0, 200 - 100 * n);
            // The tool buttons are visible but start neither interactable nor blocking raycasts.
            m.objBtns[n].Group(1, false, false);
            m.objs[n] = Img(tools[n], null, -450, 200 - 100 * n, Spr(tools[n]), false).gameObject;
            m.objs[n].Add<ItemManager>().myID = n;
            // Tools respond only to the drag phase.
            m.objs[n].Drags(null, go => m.OnDragObj(go), null);
            m.popups[n] = Obj("popup" + n, null, 0, 300, false);
            m.progressBarObjSprs[n] = Spr(tools[n] + "Icon");
        }
        m.progressBar = Obj("progressBar", null, 0, 350, false);
        m.progressBar1 = Img("bar", m.progressBar).gameObject;
        m.progressBarObj = Img("barIcon", m.progressBar, -100, 0).gameObject;
        // The truck starts hidden, so the boxes created under it are hidden with it even though
        // their own flag is on.
        m.truck = Obj("truck", null, -400, -250, false);
        m.mainGirl = Img("mainGirl", null, -500, -100, Spr("girl"), false).gameObject;
        m.rack = Img("rack", null, 300, 100, Spr("rack")).gameObject;
        m.boxes = new GameObject[7];
        m.dragBoxes = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Shelf boxes start hidden on the rack. Box i in the truck sits at x -90 + 30*i.
            m.boxes[i] = Img("shelfBox" + i, m.rack, -90 + 30 * i, 0, Spr("box"), false).gameObject;
            var box = Img("box" + i, m.truck, -90 + 30 * i, 0, Spr("box")).gameObject;
            box.Add<ItemManager>().myID = i;
            // Only box 0 is interactable and blocks raycasts. The other boxes are visible but
            // cannot be picked.
            box.Group(1, i == 0, i == 0);
            m.dragBoxes[i] = box.Drags(go => m.BeginDrag(go), go => m.OnDrag(go), go => m.EndDrag(go));
        }
        m.revSnd = Snd("revSnd");
        m.wipe = Snd("wipeSnd");
        m.vaccum = Snd("vacuumSnd");
        m.spray = Snd("spraySnd");
        m.rub = Snd("rubSnd");
        m.partcle = Particle("particle");
        m.flower1 = Particle("flower1");
        m.flower2 = Particle("flower2");
        m.dustPart = Particle("dustPart");
        m.dustPart2 = Particle("dustPart2");
        m.sprayPart = Particle("sprayPart");
        m.machinePart = Particle("machinePart");
        m.ad = Obj("ad", null, 0, 300, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"));
        Done();
    }

    /// <summary>The claw machine, in world units: the claw moves 2 a second, catches within 0.8 and
    /// the trolley takes a doll within 1.</summary>
    static void Hanger()
    {
        Begin("hanger");
        var m = root.Add<HangerManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.settingsMngr = sw.GetComponent<SettingsManager>();
        // Sprite order matters: 0 is the open claw, 1 the closed claw, and 2 and 3 the green
        // button up and down. The claw head starts with sprite 0.
        m.sprs = new[] { Spr("clawOpen"), Spr("clawClosed"), Spr("greenUp"), Spr("greenDown") };
        m.hanger = Obj("claw", null, 0, 3);
        // The parts are the head, a hidden caught slot and a hidden tip. The last two sit 0.5
        // below the head.
        m.hangerParts = new[] { Img("clawHead", m.hanger, 0, 0, m.sprs[0]).gameObject, Img("caught", m.hanger, 0, -0.5f, null, false).gameObject, Obj("clawTip", m.hanger, 0, -0.5f, false) };
        // The left and right stops share y 3, in order of x: leftPos -4, leftPos2 -3, leftPos1
        // -2.5 and rightPos 4.
        m.leftPos = Obj("leftPos", null, -4, 3).transform;
        m.leftPos1 = Obj("leftPos1", null, -2.5f, 3).transform;
        m.leftPos2 = Obj("leftPos2", null, -3, 3).transform;
        m.rightPos = Obj("rightPos", null, 4, 3).transform;
        m.downPos = Obj("downPos", null, 0, -1).transform;
        // downPos1 and finalStartPos share the spot -3.5,-2.5. finalEndPos lies one unit below
        // them.
        m.downPos1 = Obj("downPos1", null, -3.5f, -2.5f).transform;
        m.finalStartPos = Obj("finalStartPos", null, -3.5f, -2.5f).transform;
        m.finalEndPos = Obj("finalEndPos", null, -3.5f, -3.5f).transform;
        m.maxCount = 6;
        m.dollSprs = Sprs("doll", 6, 0.5f, 0.5f);
        m.dolls = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Ten dolls sit at y -1.5, from x -2 to -2 + 0.65*9 = 3.85.
            m.dolls[i] = Img("doll" + i, null, -2 + 0.65f * i, -1.5f).gameObject;
            m.dolls[i].Add<ItemManager>();
        }
        m.dollsInput = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            m.dollsInput[i] = Img("wanted" + i, null, -2.5f + i, 4).gameObject;
            // Wanted dolls run from x -2.5 to 2.5 at y 4. Each one's myPart is its hidden tick.
            m.dollsInput[i].Add<ItemManager>().myPart = Img("tick", m.dollsInput[i], 0.2f, -0.2f, Spr("tick"), false).gameObject;
        }
        var slider = Obj("slider", null, 0, -4.5f);
        slider.Group();
        var value = slider.Add<Slider>();
        // Each drag sets the slider value to the pointer's x minus the slider's x. For example, a
        // pointer at 300 with the slider at 0 gives 300. Ending the drag resets the slider.
        slider.Drags(null, go => { value.value = Input.mousePosition.x - go.transform.position.x; m.SliderControl(value); }, _ => m.ResetSlider(value));
        m.slider = slider;
        // Index order matters: 0 is the lever image on the slider, 1 the green button and 2 the
        // gear. The lever has no handler of its own.
        m.btns = new[] { Img("lever", slider, 0, 0.3f).gameObject, Btn("greenBtn", m.GreenBtnControl, null, 2, -4.5f), Btn("gear", m.GearControl, null, -3.5f, -1.5f) };
        m.btns[0].Group();
        m.btns[1].Group();
        // The gear starts visible but neither interactable nor blocking raycasts.
        m.btns[2].Group(1, false, false);
        m.finalDoll = Img("finalDoll", null, 0, 0, null, false).gameObject;
        m.opDoll = Img("opDoll", null, -3.5f, -3.5f).gameObject;
        // The doll starts at the finalEndPos spot, transparent and non-interactive.
        m.opDoll.Group(0, false, false);
        m.opDoll.Drags(_ => m.BeginDrag(), _ => m.Drag(), _ => m.EndDrag());
        m.runObj = Img("runObj", null, 0, 0, null, false).gameObject;
        m.trolly = Img("trolly", null, 3.5f, -3.5f, Spr("trolly")).gameObject;
        m.trollyItems = new GameObject[6];
        // Trolley items run from x -0.5 to 0.5 and start hidden.
        for (int i = 0; i < 6; i++) m.trollyItems[i] = Img("trollyItem" + i, m.trolly, -0.5f + 0.2f * i, 0.2f, null, false).gameObject;
        m.hand = Img("hand", null, 0, 0, Spr("hand"), false).gameObject;
        m.revP = Particle("revP");
        m.greenBtnSnd = Snd("greenBtnSnd");
        m.RevSnd = Snd("revSnd");
        m.floweP = Obj("floweP", null, 0, 0, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"), 4.5f, -4.5f);
        Done();
    }

    // ---- grooming, the belt and the shelves ----

    static readonly string[] groomTools = { "brush", "shower", "shampoo", "soap", "conditioner", "towel", "dryer" };

    static void Bathroom()
    {
        Begin("bathroom");
        var m = root.Add<BathroomManager>();
        // This scene has no home or restart buttons. Its hidden buttons below change scene through
        // the manager's LoadScene.
        Switcher();
        // This manager stores the camera's GameObject rather than the Camera component.
        m.myCamera = Cam().gameObject;
        m.horseClrs = Sprs("horse", 4);
        m.panel1 = Obj("panel1", null, 0, -300);
        // panel1AC is the Animator on panel1 itself.
        m.panel1AC = m.panel1.Add<Animator>();
        for (int i = 0; i < 4; i++)
        {
            int n = i;
            Btn("horse" + n, () => m.ChooseHorse(n), m.panel1, -150 + 100 * n, 0);
        }
        m.horse = Obj("horse", null, 100, 0, false);
        m.horseBody = Img("horseBody", m.horse);
        m.eyeAC = Obj("eye", m.horse, 30, 60).Add<Animator>();
        m.objsDest = new GameObject[7];
        string[] layers = { "mud", "dust", "stains", "shampooFoam", "soapFoam", "conditionerFoam", "water" };
        for (int i = 0; i < 7; i++)
        {
            // Mud, dust and stains are active and opaque. The four later layers start inactive
            // with alpha 0.
            m.objsDest[i] = Img(layers[i], m.horse, 0, 0, Spr(layers[i]), i < 3).gameObject;
            m.objsDest[i].Group(i < 3 ? 1 : 0);
        }
        m.panel2 = Obj("panel2", null, -500, 0, false);
        // A mid-grey colour with full alpha.
        m.tempClr = new Color32(128, 128, 128, 255);
        m.objsBtn = new GameObject[7];
        m.objs = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            int n = i;
            // Tool buttons stack at y 300 - 100*n inside the hidden panel2.
            m.objsBtn[n] = Btn(groomTools[n] + "Btn", () => m.ShowObjs(n), m.panel2, 0, 300 - 100 * n);
            m.objs[n] = Img(groomTools[n], null, -400, 300 - 100 * n, Spr(groomTools[n]), false).gameObject;
            m.objs[n].Drags(null, go => m.OnDrag(go), null);
        }
        m.progressBar = Obj("progressBar", null, 0, 350, false);
        m.progressBar1 = Img("bar", m.progressBar).gameObject;
        m.resetBtn = Btn("resetBtn", () => m.LoadScene("bathroom"), null, 500, 350, false);
        // The home and menu buttons both load the menu. All three start hidden.
        m.homeBtn = Btn("homeBtn", () => m.LoadScene("menu"), null, 400, 350, false);
        m.menuBtn = Btn("menuBtn", () => m.LoadScene("menu"), null, 300, 350, false);
        Done();
    }

    /// <summary>The belt, in world units: items come down from startPos at speed 2 a second and are
    /// dropped on a bag within 1.</summary>
    static void Belt()
    {
        Begin("belt");
        var m = root.Add<BeltManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.settingsMngr = sw.GetComponent<SettingsManager>();
        // The belt speed and the number of items used by the manager.
        m.speed = 2;
        m.maxCount = 10;
        m.objSprs = Sprs("toy", 8, 0.5f, 0.5f);
        m.panel1 = Obj("panel1");
        Btn("startBtn", m.StartUp, m.panel1);
        m.startPos = Obj("startPos", null, 0, 5).transform;
        m.endPos = Obj("endPos", null, 0, -5).transform;
        m.parent = Obj("beltItems").transform;
        // Item template: its ItemManager points at the item, its Image and CanvasGroup, and a
        // MoveManager that knows the belt manager and the end position.
        var item = GameObject.CreatePrefab("item");
        var im = item.Add<ItemManager>();
        im.Iam = item;
        im.myImg = item.Add<Image>();
        // Group returns the CanvasGroup, so it can be stored directly.
        im.myCanvasGroup = item.Group();
        var move = item.Add<MoveManager>();
        move.beltMngr = m;
        move.endPos = m.endPos;
        im.myMoveMngr = move;
        // Begin passes the dragged item's ItemManager. End runs EndDrag and then EndDragDummy, in
        // that order.
        item.Drags(go => m.BeginDrag(go.GetComponent<ItemManager>()), _ => m.Drag(), _ => { m.EndDrag(); m.EndDragDummy(); });
        m.ruObjMngr = im;
        var dummy = Img("dummy", null, 0, 0, null, false).gameObject;
        // The hidden dummy keeps its own ItemManager pointing back at itself.
        m.dummyObjMngr = dummy.Add<ItemManager>();
        m.dummyObjMngr.Iam = dummy;
        m.bagMngrs = new ItemManager[4];
        m.bagStickers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The bags are placed at bag0 (-3,2), bag1 (-3,-2), bag2 (3,2) and bag3 (3,-2), each
            // scaled to 0.7.
            var bag = Img("bag" + i, null, i < 2 ? -3 : 3, i % 2 == 0 ? 2 : -2, Spr("bag")).gameObject;
            bag.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            m.bagStickers[i] = Img("sticker" + i, bag).gameObject;
            m.bagMngrs[i] = bag.Add<ItemManager>();
            m.bagMngrs[i].Iam = bag;
            // Each bag's myPart is its sticker.
            m.bagMngrs[i].myPart = m.bagStickers[i];
        }
        m.progressbar = Obj("progressbar", null, 0, 6);
        m.bar = Img("bar", m.progressbar).gameObject;
        // An x scale of 0 makes the bar start with no width.
        m.bar.transform.localScale = new Vector3(0, 1, 1);
        m.countTxt = Txt("countTxt", null, 4, 6);
        m.rewardP = Particle("rewardP").gameObject;
        m.rev = Snd("rev");
        m.hand = Img("hand", null, 0, 0, Spr("hand"), false).gameObject;
        m.floweP = Obj("floweP", null, 0, 0, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"), 4.5f, -4.5f);
        Done();
    }

    static void Shelf()
    {
        Begin("shelf");
        var m = root.Add<ItemDragManager>();
        var sw = GameSwitcher();
        m.myCamera = Cam();
        m.panel = Obj("panel", null, 0, -300, false);
        m.panel.Add<Animator>();
        m.destObjs = new GameObject[6];
        m.dragObjs = new GameObject[6];
        var items = new GameObject[6][];
        for (int g = 0; g < 6; g++)
        {
            m.destObjs[g] = Img("shelf" + g, null, -250 + 100 * g, 200, Spr("shelf")).gameObject;
            items[g] = new GameObject[6];
            // Shelf g holds six hidden goods from x -40 to 40 in steps of 16, using sprites
            // goods{g}_{k}.
            for (int k = 0; k < 6; k++) items[g][k] = Img("shelf" + g + "_" + k, m.destObjs[g], -40 + 16 * k, 0, Spr("goods" + g + "_" + k), false).gameObject;
            var product = Img("product" + g, m.panel, -250 + 100 * g, 0).gameObject;
            // The product's myGroup names the shelf it belongs to.
            product.Add<ItemManager>().myGroup = g;
            // Begin takes no argument. Drag and end pass the product.
            m.dragObjs[g] = product.Drags(_ => m.BeginDrag(), go => m.OnDrag(go), go => m.HitTest(go));
        }
        m.items0 = items[0]; m.items1 = items[1]; m.items2 = items[2]; m.items3 = items[3]; m.items4 = items[4]; m.items5 = items[5];
        m.hand = Img("hand", null, 0, 0, Spr("hand"), false).gameObject;
        m.partcle = Particle("particle");
        m.revSnd = Snd("revSnd");
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"));
        Done();
    }

    static void ShelfSix()
    {
        Begin("shelf-six");
        var m = root.Add<ItemDragManager1>();
        // This scene keeps no switcher reference and creates no next button.
        GameSwitcher();
        m.myCamera = Cam();
        m.destObjs = new GameObject[6];
        m.dragObjs = new GameObject[6];
        for (int g = 0; g < 6; g++)
        {
            // Places are tinted grey and carry their group index. Products are laid out in
            // reverse: product 0 is at x 250 while place 0 is at -250.
            var place = Img("place" + g, null, -250 + 100 * g, 200, Spr("goods" + g));
            place.color = new Color(0.5f, 0.5f, 0.5f);
            place.gameObject.Add<ItemManager>().myGroup = g;
            m.destObjs[g] = place.gameObject;
            var product = Img("product" + g, null, 250 - 100 * g, -200).gameObject;
            // The products get an ItemManager without a group set here.
            product.Add<ItemManager>();
            m.dragObjs[g] = product.Drags(null, go => m.OnDrag(go), go => m.HitTest(go));
        }
        m.partcle = Particle("particle");
        Done();
    }

    // ---- SimpleDragManager's other kinds of drag step, side by side ----

    /// <summary>A drag step at x: its manager with hand, runObj, particle and sounds, started by
    /// itself, and a parent for its items; done (when named) is shown by OnComplete.</summary>
    static SimpleDragManager Step(string name, float x, string done, out GameObject items)
    {
        var step = Obj(name, null, x, 0);
        // The step sits under the root at x with y 0, visible and interactable.
        step.Group();
        var d = step.Add<SimpleDragManager>();
        d.isDefaultStart = true;
        d.hitValue = 30;
        d.hand = Img("hand", step, 0, 0, Spr("hand"), false).gameObject;
        d.runObj = Img("runObj", step, 0, 0, null, false).gameObject;
        // Here the particle is created directly under the step.
        d.rewP = Obj("rewP", step).Add<ParticleSystem>();
        d.revSnd = Snd("revSnd", step);
        d.btnClickSnd = Snd("btnClickSnd", step);
        // The items parent sits 200 below the step.
        items = Obj(name + "Items", step, 0, -200);
        d.dragObjsParent = items;
        if (done != null)
        {
            // The done object is hidden under the root at the step's x and y 300. The lambda
            // captures it so that OnComplete can show it.
            var doneObj = Obj(done, null, x, 300, false);
            d.OnComplete.AddListener(() => doneObj.SetActive(true));
        }
        return d;
    }

    static GameObject Item(string name, GameObject parent, float x, float y = 0)
    {
        // Each item's sprite has the same name as the item.
        var item = Img(name, parent, x, y, Spr(name)).gameObject;
        item.Group();
        return item;
    }

    static void Steps()
    {
        Begin("steps");
        GameSwitcher();
        Cam();
        // Every Step call overwrites this out variable, so each step's items must be created
        // before the next Step call.
        GameObject items;

        var slots = Step("slots", -500, "slotsDone", out items);
        // Trays sit left and right of the step, 200 below it.
        slots.trayL = Obj("trayL", slots.gameObject, -60, -200);
        slots.trayR = Obj("trayR", slots.gameObject, 60, -200);
        slots.trayL.Group();
        slots.trayR.Group();
        slots.endObjs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Items 0 to 2 sit at x -50, 0 and 50. Hidden slots are placed above them at y 100
            // with the same x.
            Item(i.ToString(), items, -50 + 50 * i).Drags(go => slots.BeginDrag(go), _ => slots.Drag(), _ => slots.EndDrag());
            slots.endObjs[i] = Img("slot" + i, slots.gameObject, -50 + 50 * i, 100, null, false).gameObject;
        }

        var model = Step("model", -250, null, out items);
        model.model = Img("figure", model.gameObject, 0, 100, Spr("figure")).gameObject;
        model.endObjs = new GameObject[5];
        // Five hidden model parts run down the figure from y 40 to -40.
        for (int i = 0; i < 5; i++) model.endObjs[i] = Img("modelPart" + i, model.model, 0, 40 - 20 * i, null, false).gameObject;
        // Only items 3 and 4 are made, at x 75 and 125.
        for (int i = 3; i < 5; i++)
            Item(i.ToString(), items, -75 + 50 * i).Drags(go => model.BeginDrag(go), _ => model.Drag(), _ => model.EndDragModel());

        var feed = Step("feed", 0, "feedDone", out items);
        feed.mouth = Img("mouth", feed.gameObject, 0, 100, Spr("mouth")).gameObject;
        feed.animFood = Img("animFood", feed.gameObject, 0, 100, null, false).gameObject;
        // The current food id is 11. Two of the three foods share the name 11, at x 0 and 50.
        feed.curFoodId = 11;
        string[] foods = { "10", "11", "11" };
        for (int i = 0; i < 3; i++)
            Item(foods[i], items, -50 + 50 * i).Drags(go => feed.BeginDrag(go), _ => feed.Drag(), _ => feed.EndDragFeed());

        var place = Step("place", 250, "placeDone", out items);
        place.model = Img("room", place.gameObject, 0, 100, Spr("room")).gameObject;
        place.dragObjsEndparent = Obj("placed", place.gameObject);
        // There is one sofa, and its end handler places it using dragObjsEndparent.
        Item("sofa", items, 0).Drags(go => place.BeginDragObj(go), _ => place.DragObj(), _ => place.EndDragModelObj());

        var dress = Step("dress", 500, null, out items);
        // The hat and scarf sit at x -30 and 30.
        foreach (var (name, x) in new[] { ("hat", -30f), ("scarf", 30f) })
            Item(name, items, x).Drags(go => dress.BeginDragRunObj(go), _ => dress.DragRunObj(), _ => dress.EndDragDress());
        Done();
    }

    // ---- cash and checkout, shared by the shops (their managers have the same fields) ----

    /// <summary>Six items shown one at a time, each dragged past the scanner (100 -100) to the basket.</summary>
    static void CashSix(string name, Type manager)
    {
        Begin(name);
        // The manager comes in as a Type and is held as dynamic. CashVegManager and
        // CashCleanManager must both have every field name used below.
        dynamic m = root.AddComponent(manager);
        var sw = GameSwitcher();
        m.cam = Cam();
        m.scanner = Img("scanner", null, 100, -100, Spr("scanner"), false).gameObject;
        var basketItem = new Image[6];
        var tableItem = new Image[6];
        var barcode1 = new Text[6];
        var barcode2 = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            // All six table items share the spot -200,-100 and start hidden. Each one has a
            // barcode text child.
            tableItem[i] = Img("tableItem" + i, null, -200, -100, null, false);
            tableItem[i].gameObject.Drags(_ => m.bDragItem(), _ => m.dragItem(), _ => m.dropItem());
            barcode1[i] = Txt("barcode", tableItem[i].gameObject);
            // Basket items run from x 105 to 205 and start hidden.
            basketItem[i] = Img("basketItem" + i, null, 105 + 20 * i, -100, null, false);
            barcode2[i] = Txt("barcode", basketItem[i].gameObject);
        }
        // The arrays are filled as typed locals and then handed to the manager in one step.
        m.basketItem = basketItem;
        m.tableItem = tableItem;
        m.barcode1 = barcode1;
        m.barcode2 = barcode2;
        // CashParts adds the shared parts and ends with Done.
        CashParts(m, sw);
    }

    /// <summary>One item (with four layer images) dragged past the scanner (100 -100) to the basket.</summary>
    static void CashOne(string name, Type manager)
    {
        Begin(name);
        dynamic m = root.AddComponent(manager);
        var sw = GameSwitcher();
        m.cam = Cam();
        m.scanner = Img("scanner", null, 100, -100, Spr("scanner"), false).gameObject;
        var item = Img("tableItem0", null, -200, -100, null, false);
        m.tableItem = new[] { item };
        // Drags returns the item's object, so tItem is that same table item.
        m.tItem = item.gameObject.Drags(_ => m.bDragItem(), _ => m.dragItem(), _ => m.dropItem());
        // The table item and the basket item each get four layer images, with prefixes cake and
        // cake2_.
        m.cake = Layers("cake", item.gameObject);
        GameObject basketItem = Img("basketItem", null, 125, -100, null, false).gameObject;
        m.basketItem = basketItem;
        m.cake2 = Layers("cake2_", basketItem);
        CashParts(m, sw);
    }

    static void CashParts(dynamic m, SwitchSceneCS sw)
    {
        m.rateDisp = Txt("rateDisp", null, 0, 100);
        m.chars = Chars();
        m.revSnd = Snd("revSnd");
        m.scanSnd = Snd("scanSnd");
        m.spark = Particle("spark");
        // Every cash scene leads to the money scene.
        m.nextBtn = NextBtn(() => sw.LoadLevel("money"));
        Done();
    }

    /// <summary>Six table items dragged into the bag (300 -100); the scene is left unfinished for
    /// the caller to add to and Done.</summary>
    static dynamic CheckoutSix(string name, Type manager, out SwitchSceneCS sw)
    {
        Begin(name);
        dynamic m = root.AddComponent(manager);
        // The out switcher is assigned before its first use, so the caller can wire its own
        // buttons to it.
        sw = GameSwitcher();
        GameObject bag = Img("bag", null, 300, -100, Spr("bag")).gameObject;
        var tableItem = new Image[6];
        var bagItem = new Image[6];
        var barcode1 = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            // Table items run from x -400 to -100. Each begin handler passes its index.
            tableItem[n] = Img("tableItem" + n, null, -400 + 60 * n, -100);
            tableItem[n].gameObject.Drags(_ => m.bDragItem(n), _ => m.dragItem(), _ => m.dropItem());
            barcode1[n] = Txt("barcode", tableItem[n].gameObject);
            // Bag items run from x -50 to 50 inside the bag and start hidden.
            bagItem[n] = Img("bagItem" + n, bag, -50 + 20 * n, 10, null, false);
        }
        m.bag = bag;
        m.tableItem = tableItem;
        m.bagItem = bagItem;
        m.barcode1 = barcode1;
        // CheckoutParts does not call Done. m is returned so that the caller can cast it and add
        // more.
        CheckoutParts(m, sw);
        return m;
    }

    static void CheckoutVeg()
    {
        SwitchSceneCS sw;
        // The cast gives checkoutVeg's own field a statically bound assignment.
        var m = (checkoutVeg)CheckoutSix("checkout-veg", typeof(checkoutVeg), out sw);
        // The next-customer button starts hidden and leads back to billing-veg.
        m.NextCustomerBtn = Btn("NextCustomerBtn", () => sw.LoadLevel("billing-veg"), null, 500, -250, false);
        Done();
    }

    /// <summary>One table item with four layer images, dragged into the bag (300 -100).</summary>
    static void CheckoutOne(string name, Type manager)
    {
        Begin(name);
        dynamic m = root.AddComponent(manager);
        var sw = GameSwitcher();
        GameObject bag = Img("bag", null, 300, -100, Spr("bag")).gameObject;
        GameObject item = Img("tableItem0", null, -300, -100).gameObject;
        item.Drags(_ => m.bDragItem(0), _ => m.dragItem(), _ => m.dropItem());
        GameObject bagItem = Img("bagItem0", bag, 0, 10, null, false).gameObject;
        m.bag = bag;
        // Here the arrays hold GameObjects, whereas CheckoutSix stores Images. Each manager's
        // field types must match what its builder assigns.
        m.tableItem = new[] { item };
        m.bagItem = new[] { bagItem };
        m.cake = Layers("cake", item);
        m.cake2 = Layers("cake2_", bagItem);
        CheckoutParts(m, sw);
        Done();
    }

    /// <summary>
    /// Adds the parts shared by every checkout scene. The next button leads to the menu, and
    /// activation is left to the caller.
    /// </summary>
    static void CheckoutParts(dynamic m, SwitchSceneCS sw)
    {
        m.cam = Cam();
        m.hand = Img("hand", null, 0, 0, Spr("hand"), false).gameObject;
        m.chars = Chars();
        m.revSnd = Snd("revSnd");
        m.spark = Particle("spark");
        m.flower1 = Particle("flower1");
        m.flower2 = Particle("flower2");
        m.ad = Obj("ad", null, 0, 300, false);
        m.nextBtn = NextBtn(() => sw.LoadLevel("menu"));
    }
}
