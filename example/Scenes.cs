// The engine's part of the start: builds each scene of the game in code from the game's own
// classes, with the plainest objects, fields, tags and layers that the scripts read. No art: the
// sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from plain objects when the host loads it. Each builder empties and refills
/// the Buttons and Controls tables and resets PageScroll, or Finish and Obstacle. Program uses
/// these to find what a command acts on.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used as layer numbers and as masks: 1 &lt;&lt; 8 = 256 selects the bike's parts, and 1
    /// &lt;&lt; 9 = 512 selects the ground.
    /// </summary>
    public const int BikeLayer = 8, GroundLayer = 9;
    /// <summary>
    /// Program sets this before Register runs, and MainScene reads it each time that scene is
    /// built.
    /// </summary>
    public static bool ResetSavedData;

    /// <summary>The loaded scene's buttons: what a tap calls, and the object that must be tappable.</summary>
    public static readonly Dictionary<string, (GameObject button, Action tap)> Buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// Keyed by the name typed after "hold" and "release". The delegate receives true for a press
    /// and false for a release.
    /// </summary>
    public static readonly Dictionary<string, (GameObject button, Action<bool> press)> Controls = new Dictionary<string, (GameObject, Action<bool>)>();
    /// <summary>
    /// PageScroll is set only by MainScene, and Finish and Obstacle only by Level. Each of them
    /// therefore refers to the objects of the last scene of its kind that was built.
    /// </summary>
    public static ScrollRect PageScroll;
    public static GameObject Finish, Obstacle;

    public static void Register()
    {
        UnityPurchasing.Catalog[Purchaser.consumableCash0] = 0.99m;
        UnityPurchasing.Catalog[Purchaser.consumableCash1] = 1.99m;
        UnityPurchasing.Catalog[Purchaser.consumableCash2] = 3.99m;
        UnityPurchasing.Catalog[Purchaser.consumableCash3] = 7.99m;
        // The level scene names "1" to "3" differ only in the goal values that Level receives.
        Host.RegisterScene("MainScene", MainScene);
        Host.RegisterScene("1", () => Level(g => { g.timeLimit = 60; g.cash = 100; g.wheelieDuration = 1; g.perfectLandings = 1; }));
        Host.RegisterScene("2", () => Level(g => { g.timeLimit = 60; g.backFlips = 1; g.frontFlips = 1; }));
        Host.RegisterScene("3", () => Level(g => { g.timeLimit = 20; g.stoppieDuration = 1; g.cash = 200; }));
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent = null, string tag = null)
    {
        // Every object gets a RectTransform, non-UI objects included. This is what makes casts
        // such as the one on the scroll viewport's transform valid.
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform);
        if (tag != null) g.tag = tag;
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Idle is the default state name; the trick popup and goal widgets are given "Wait" instead.
    /// </summary>
    static Animator Animate(GameObject g, string idleState = "Idle")
    {
        Animator animator = g.AddComponent<Animator>();
        animator.idleState = idleState;
        return animator;
    }

    /// <summary>
    /// Alpha 0 keeps the subtree out of Program.Show, and blocksRaycasts false makes
    /// Program.Reachable refuse its buttons. The panel stays like this until some script changes
    /// the group.
    /// </summary>
    static CanvasGroup Hidden(GameObject g)
    {
        CanvasGroup group = g.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.blocksRaycasts = group.interactable = false;
        return group;
    }

    /// <summary>
    /// A button is just a label registered in Buttons under its name. A later button with the same
    /// name replaces the earlier entry.
    /// </summary>
    static GameObject Button(string name, GameObject parent, string caption, Action tap)
    {
        GameObject button = Label(name, parent, caption).gameObject;
        Buttons[name] = (button, tap);
        return button;
    }

    /// <summary>
    /// The optional setter runs on the new component before it is returned, so fields are filled
    /// before the builder goes on.
    /// </summary>
    static T Component<T>(GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Corners go left-bottom, left-top, right-top, right-bottom. For example, Box(-1, 0, 1, 2) is
    /// a 2 by 2 square resting on y = 0.
    /// </summary>
    static Vector2[] Box(float left, float bottom, float right, float top) =>
        new[] { new Vector2(left, bottom), new Vector2(left, top), new Vector2(right, top), new Vector2(right, bottom) };

    static GameObject Place(GameObject g, float x, float y)
    {
        // The position is local, so it is measured from the parent that Make already attached.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    // ---- the bike prefab ----

    static GameObject Bike(int id, string bikeName, int price, int upgradesCost)
    {
        // The bike is built as root, then body, then the wheels one unit on each side of the body,
        // and the rider one unit above with the head a further 0.8 up. The camera target and the
        // exhaust are not in the layer list below, so they are not put on BikeLayer.
        GameObject root = Make("Bike " + bikeName, null, "Bike");
        GameObject body = Make("Body", root, "BikeEngine");
        GameObject rear = Place(Make("Rear wheel", body, "RearWheel"), -1, 0);
        GameObject front = Place(Make("Front wheel", body, "FrontWheel"), 1, 0);
        GameObject rider = Place(Make("Rider", body, "Rider"), 0, 1);
        GameObject torso = Make("Torso", rider);
        GameObject head = Place(Make("Head", rider), 0, 0.8f);
        Place(Make("Camera target", body, "FollowTarget"), 0, 0);
        foreach (GameObject part in new[] { root, body, rear, front, rider, torso, head }) part.layer = BikeLayer;

        foreach (GameObject wheel in new[] { rear, front })
        {
            // A radius of 0.4 with centres at the body's height puts the wheel bottoms 0.4 below
            // the body. Program.Pose depends on this.
            wheel.AddComponent<CircleCollider2D>().radius = 0.4f;
            wheel.AddComponent<Rigidbody2D>();
        }
        Rigidbody2D frame = body.AddComponent<Rigidbody2D>();
        body.AddComponent<PolygonCollider2D>().SetPath(0, Box(-0.8f, 0.3f, 0.8f, 0.7f));
        // The first joint added links to the rear wheel and the second to the front wheel;
        // BikeController and BikeSoundManager receive them by those roles.
        WheelJoint2D rearJoint = Component<WheelJoint2D>(body, j => j.connectedBody = rear.GetComponent<Rigidbody2D>());
        WheelJoint2D frontJoint = Component<WheelJoint2D>(body, j => j.connectedBody = front.GetComponent<Rigidbody2D>());
        body.AddComponent<JointBreakDetection>();

        GameObject exhaust = Place(Make("Exhaust", body, "Exhaust"), -0.9f, 0.3f);
        exhaust.AddComponent<ParticleSystem>();
        Component<Exhaust>(exhaust, e => { e.minimumEmissionRate = 5; e.maximumEmissionRate = 50; e.emissionGainRate = 100; e.emissionLossRate = 50; });

        rider.AddComponent<AudioSource>();
        torso.AddComponent<PolygonCollider2D>().SetPath(0, Box(-0.3f, -0.2f, 0.3f, 0.6f));
        // The seat and neck tie the torso and head to the frame body, and both are handed to Rider
        // as bikeConnections.
        FixedJoint2D seat = Component<FixedJoint2D>(torso, j => j.connectedBody = frame);
        FixedJoint2D neck = Component<FixedJoint2D>(head, j => j.connectedBody = frame);
        torso.AddComponent<JointBreakDetection>();
        head.AddComponent<CircleCollider2D>().radius = 0.25f;
        head.AddComponent<JointBreakDetection>();
        head.AddComponent<RiderObstacleCollisionDetection>();
        Component<Rider>(rider, r => { r.jointBreakForce = 400; r.riderCollidedBreaksForce = 10; r.bikeCollidedBreaksForce = 10; r.bikeConnections = new[] { seat, neck }; });

        BikeController controller = Component<BikeController>(root, c => { c.rearWheelBrakingLoad = 0.5f; c.rearWheelJoint = rearJoint; c.frontWheelJoint = frontJoint; c.bodyFrame = frame; });
        Component<BikeInformation>(root, b =>
        {
            b.uniqueBikeID = id;
            b.bikeName = bikeName;
            b.bikePrice = price;
            b.totalUpgradeCost = upgradesCost;
            // Upgrade levels 0 through 10 are written, so each upgrade array needs at least 11
            // slots. For example, bike id 1 at level 3 gets engine speed 800 + 300 + 200 = 1300
            // and torque 130.
            for (int level = 0; level <= 10; level++)
            {
                b.engineUpgrades[level] = new BikeInformation.EngineUpgrade { speed = 800 + 100 * level + 200 * id, torque = 100 + 10 * level };
                b.brakingUpgrades[level] = new BikeInformation.BrakingUpgrade { torque = 50 + 5 * level };
                b.armourUpgrades[level] = new BikeInformation.ArmourUpgrade { breakForce = 1000 + 100 * level };
                b.handlingUpgrades[level] = new BikeInformation.HandlingUpgrade { rotationForce = 20 + 2 * level };
            }
        });
        // Two more AudioSources go on the root, one for the engine sound and one for the rev
        // sound.
        Component<BikeSoundManager>(root, s => { s.minPitch = 1; s.maxPitch = 2; s.smoothTime = 0.1f; s.engineSound = root.AddComponent<AudioSource>(); s.engineRevSound = root.AddComponent<AudioSource>(); s.rearWheelJoint = rearJoint; s.controller = controller; });
        return Host.Prefab(root);
    }

    // ---- MainScene ----

    static void MainScene()
    {
        // The tables are emptied first, so no entry from an earlier scene points at objects that
        // no longer exist.
        Buttons.Clear();
        Controls.Clear();
        // Bike ids 0 to 2 also set the engine speed bonus (200 per id) and the order passed to the
        // selection camera.
        GameObject[] bikes = { Bike(0, "starter", 0, 2200), Bike(1, "racer", 8000, 22000), Bike(2, "beast", 25000, 55000) };

        // playScenesCreated = 3 matches the three level scenes registered in Register. The first
        // bike is also passed in as TEST_BIKE.
        Component<GameManager>(Make("GameManager", null, "GameManager"), m => { m.defaultMoney = 10000; m.playScenesCreated = 3; m.TEST_BIKE = bikes[0]; m.resetSavedData = ResetSavedData; });
        Component<AppodealAdsHandler>(Make("Appodeal", null, "Appodeal"), a => { a.androidAppKey = "example-app-key"; a.levelAdInterval = 30; });
        FacebookSDK facebook = Make("Facebook").AddComponent<FacebookSDK>();
        GameObject analytics = Make("Analytics", null, "UnityAnalytics");
        analytics.AddComponent<PurchaseTransaction>();
        analytics.AddComponent<InAppPurchasePerformed>();
        analytics.AddComponent<BikePurchasePerformed>();
        analytics.AddComponent<BikeUpgradedFully>();
        analytics.AddComponent<UnlockNextLevelPurchasePerformed>();

        GameObject canvas = Make("Canvas", null, "Canvas");
        canvas.AddComponent<AudioSource>();
        Component<MainMenuAudioManager>(canvas, a => a.deniedPitch = 0.5f);
        GameObject fader = Make("Menu fader", canvas, "MenuFader");
        Animate(fader).AddClip("Hide", 0.5f, "MenuHidden").AddClip("Reveal", 0.5f);
        fader.AddComponent<MenuFadeInOut>();
        GameObject cash = Make("Cash", canvas, "MoneyPoints");
        cash.AddComponent<AudioSource>();
        Component<Cash>(cash, c => { c.moneyText = Label("Money", cash); c.pointsCountDuration = 1; });
        Label("Debug info", canvas).gameObject.AddComponent<DebugInfo>();
        Button("reset", canvas, "reset saved data", () => GameManager.component.ResetSavedSettings());
        Button("facebook", canvas, "log in with Facebook", facebook.LoginWithFacebook);

        GameObject pages = Make("Pages", canvas);
        // The viewport is one 1080 by 1920 page, and the content holds the garage page and then
        // the levels page.
        PageScroll = pages.AddComponent<ScrollRect>();
        PageScroll.viewport = (RectTransform)Make("Viewport", pages).transform;
        PageScroll.viewport.sizeDelta = new Vector2(1080, 1920);
        PageScroll.content = (RectTransform)Make("Content", PageScroll.viewport.gameObject).transform;
        GameObject garage = Make("Garage", PageScroll.content.gameObject);
        GameObject levels = Make("Levels", PageScroll.content.gameObject);
        ((RectTransform)levels.transform).sizeDelta = new Vector2(1080, 1920);
        Component<MenuScreenHeightAdjuster>(garage, h => { h.viewport = PageScroll.viewport; h.layoutElement = garage.AddComponent<LayoutElement>(); });
        ((RectTransform)garage.transform).sizeDelta = new Vector2(1080, 1920);
        PageSelector pageSelector = Component<PageSelector>(pages, p => p.scrollView = PageScroll);

        GameObject indicator = Make("Indicator");
        Make("Dot", indicator).AddComponent<Image>();
        Host.Prefab(indicator);
        GameObject indicators = Make("Bike indicators", garage);
        BikeSelectorIndicatorManager indicatorManager = Component<BikeSelectorIndicatorManager>(indicators, m =>
        {
            m.bikeIndicator = indicator;
            m.selectedSprite = new Sprite("selected");
            m.deselectedSprite = new Sprite("deselected");
        });
        GameObject bikeCamera = Place(Make("Bike camera", null, "BikeCamera"), 0, 2);
        bikeCamera.AddComponent<Camera>();
        BikeSelectionCamera selection = Component<BikeSelectionCamera>(bikeCamera, c =>
        {
            c.smoothDampTime = 0.3f;
            c.instantiatePositionSpacing = 10;
            c.instantiatePosition = new Vector3(0, 0.4f, 0);
            c.cameraPositionOffset = new Vector3(0, 2, -10);
            c.bikeShadow = Host.Prefab(Make("Bike shadow"));
            c.shadowPosition = new Vector3(0, 0, 1);
            c.indicatorManager = indicatorManager;
            c.pageSelector = pageSelector;
            c.bikePrefabs = bikes;
        });

        GameObject upgrades = Make("Upgrades", garage);
        upgrades.AddComponent<AudioSource>();
        GameObject rows = Make("Rows", upgrades);
        rows.AddComponent<CanvasGroup>();
        // Rows gets a CanvasGroup that is not hidden, so the upgrade rows can be tapped as soon as
        // the scene loads.
        Animate(rows).AddClip("Hide", 0, null, false).AddClip("Reveal", 0, null, true);
        // Each row object itself is registered as the button, directly through Buttons, because
        // the row is not a label.
        UpgradeItem Row(string name, UpgradeItem.UpgradePart part)
        {
            GameObject row = Make(name, rows);
            Animate(row);
            UpgradeItem item = Component<UpgradeItem>(row, u => { u.part = part; u.levelText = Label("Level", row); u.costText = Label("Cost", row); });
            item.purchaseAnimator = Animate(Make("Price", row));
            Buttons[name] = (row, item.OnClickListener);
            return item;
        }
        UpgradeManager upgradeManager = Component<UpgradeManager>(upgrades, u =>
        {
            u.bikeCamera = selection;
            u.engineUpgrade = Row("engine", UpgradeItem.UpgradePart.ENGINE);
            u.brakesUpgrade = Row("brakes", UpgradeItem.UpgradePart.BRAKES);
            u.armourUpgrade = Row("armour", UpgradeItem.UpgradePart.ARMOUR);
            u.handlingUpgrade = Row("handling", UpgradeItem.UpgradePart.HANDLING);
        });

        GameObject shopPanel = Make("Shop", canvas);
        Hidden(shopPanel);
        Shop shop = shopPanel.AddComponent<Shop>();
        shopPanel.AddComponent<AudioSource>();
        Purchaser purchaser = Component<Purchaser>(shopPanel, p => { p.purchaseMessage = Label("Message", shopPanel, "any purchase removes all ads"); p.purchaseMessageSeconds = 2; });
        // The pack index names the button ("cash0" to "cash3") and is captured by its closure, so
        // each button buys its own pack.
        ShopItem Pack<T>(int index) where T : ShopItem
        {
            GameObject pack = Make("Pack " + index, shopPanel);
            Button("cash" + index, pack, "", () => purchaser.BuyConsumableCash(index));
            return Component<T>(pack, item => item.priceText = Label("Price", pack));
        }
        purchaser.cash0 = (ShopItem0)Pack<ShopItem0>(0);
        purchaser.cash1 = (ShopItem1)Pack<ShopItem1>(1);
        purchaser.cash2 = (ShopItem2)Pack<ShopItem2>(2);
        purchaser.cash3 = (ShopItem3)Pack<ShopItem3>(3);
        Button("restore", shopPanel, "restore purchases", purchaser.RestorePurchases);
        Button("close-shop", shopPanel, "close", shop.Close);
        Button("shop", canvas, "cash shop", shop.Open);

        // The buy panel and its confirm box are both hidden. Confirm sits inside the buy panel, so
        // its buttons are reachable only when neither group blocks taps.
        GameObject buyPanel = Make("Buy bike", garage);
        Hidden(buyPanel);
        Animate(buyPanel).AddClip("SlideUp", 0, null, true).AddClip("SlideDown", 0, null, false);
        GameObject confirm = Make("Confirm", buyPanel);
        Hidden(confirm);
        Animator confirmAnimator = Animate(confirm).AddClip("Reveal", 0, null, true).AddClip("Hide", 0, null, false).AddClip("Purchase", 0, null, false);
        BuyBike buyBike = Component<BuyBike>(buyPanel, b =>
        {
            b.confirmationShowDuration = 1;
            b.bikePrice = Label("Price", buyPanel);
            b.bikePurchase = Label("Purchase", buyPanel);
            b.confirmPrice = Label("Confirm price", confirm);
            b.upgradeManager = upgradeManager;
            b.bikeCamera = selection;
        });
        // cost is still null when the buy button is made. The lambda reads it at tap time, after
        // BuyBikeCost has been added to that same button below.
        BuyBikeCost cost = null;
        GameObject buyButton = Button("buy", buyPanel, "buy", () => cost.ClickToRevealConfirmation());
        Animate(buyButton);
        buyButton.AddComponent<AudioSource>();
        cost = Component<BuyBikeCost>(buyButton, c => { c.bikeCamera = selection; c.confirmAnimator = confirmAnimator; c.cashShop = shop; });
        // On confirm, BuyBikeCost runs first and then BuyBike.
        Button("buy-confirm", confirm, "confirm", () => { cost.PurchaseConfirmed(); buyBike.PurchaseConfirmed(); });
        Button("buy-cancel", confirm, "cancel", cost.ClickToCancelConfirmation);

        // Each arrow moves the camera, tells BuyBike, clears the selected upgrades and refreshes
        // the upgrade information, in that order. The arrow objects are also given to the
        // indicator manager.
        indicatorManager.leftArrow = Button("previous-bike", garage, "<", () => { selection.ShowPreviousBike(); buyBike.LeftButtonPressed(); upgradeManager.ResetSelectedUpgrades(); upgradeManager.UpdateUpgradeInformation(); });
        indicatorManager.rightArrow = Button("next-bike", garage, ">", () => { selection.ShowNextBike(); buyBike.RightButtonPressed(); upgradeManager.ResetSelectedUpgrades(); upgradeManager.UpdateUpgradeInformation(); });

        GameObject levelItem = Make("Level item");
        Animate(levelItem);
        Component<LevelItem>(levelItem, l => { l.levelText = Label("Level", levelItem); l.levelScoreText = Label("Score", levelItem); l.replayIndicator = Make("Plays", levelItem); });
        // The replay count label is added under the replayIndicator that the setter just created.
        Label("Count", levelItem.GetComponent<LevelItem>().replayIndicator);
        Host.Prefab(levelItem);
        GameObject levelList = Make("Level list", levels);
        GameObject next = Make("Next level", levelList);
        Animate(next);
        NextLevelItem nextLevel = Component<NextLevelItem>(next, n =>
        {
            // comingSoon starts inactive, so Show does not list it until a script activates it.
            n.unlockLevelCost = 5000;
            n.unlockCostText = Label("Cost", next);
            n.comingSoon = Label("Coming soon", next, "coming soon").gameObject;
            n.comingSoon.SetActive(false);
            n.nextLevel = Label("Unlock", next, "unlock next level").gameObject;
            n.purchaseAnimator = Animate(Make("Purchase", next));
        });
        // Like the upgrade rows, the whole next-level object is the button.
        Buttons["next-level"] = (next, nextLevel.OnClickListener);
        Component<LevelListManager>(levelList, l => { l.levelItemPrefab = levelItem; l.nextLevel = nextLevel; l.pageSelector = pageSelector; });
    }

    // ---- a level ----

    static void Level(Action<Goals> setGoals)
    {
        Buttons.Clear();
        Controls.Clear();
        // 1 << 9 = 512 is the mask the trick handlers receive for ground checks.
        int ground = 1 << GroundLayer;

        GameObject canvas = Make("Canvas", null, "Canvas");
        canvas.AddComponent<AudioSource>();
        Component(Make("Goals", null, "Goals"), setGoals);
        Place(Make("Bike spawner"), 0, 0.4f).AddComponent<BikeSpawner>();

        GameObject track = Make("Track");
        track.layer = GroundLayer;
        // The track's flat top at y = 0 runs from x -20 to 500 and is 5 units deep. It is the
        // surface that Pose measures height from.
        track.AddComponent<PolygonCollider2D>().SetPath(0, new[] { new Vector2(-20, 0), new Vector2(500, 0), new Vector2(500, -5), new Vector2(-20, -5) });
        track.AddComponent<MeshFilter>();
        track.AddComponent<MeshRenderer>();
        track.AddComponent<MeshObject>();
        // A 2 by 2 rock stands at x = 200 and a 10-unit-tall finish wall at x = 400, both on the
        // track top.
        Obstacle = Place(Make("Rock", null, "Obstacles"), 200, 0);
        Obstacle.AddComponent<PolygonCollider2D>().SetPath(0, Box(-1, 0, 1, 2));
        Finish = Place(Make("Finish"), 400, 0);
        Finish.AddComponent<PolygonCollider2D>().SetPath(0, Box(-1, 0, 1, 10));
        GameObject camera = Make("Camera");
        camera.AddComponent<Camera>();
        Component<CameraFollow>(camera, c => c.smoothDamp = 20);
        Component<CameraScaler>(camera, c => { c.targetWidth = 1920; c.targetHeight = 1080; c.targetOrthographicSize = 5; });

        GameObject popup = Make("Trick", canvas);
        Hidden(popup);
        Animate(popup, "Wait").AddClip("Showing", 0, null, true);
        popup.AddComponent<AudioSource>();
        Label("Name", popup);
        // The trick popup starts hidden in the Wait state, and all six trick handlers below report
        // to it and to the money score.
        TrickEventHandler tricks = Component<TrickEventHandler>(popup, t => { t.showDuration = 1; t.waitingAccumMultiplier = 2; });
        GameObject score = Make("Score", canvas);
        score.AddComponent<AudioSource>();
        Label("Money", score, "$0");
        MoneyScore moneyScore = Component<MoneyScore>(score, m => { m.pointAddingSpeed = 10; m.minSoundWait = 0.5f; });

        GameObject trickManager = Make("Trick manager", null, "TrickManager");
        // Every trick handler lives on one object tagged TrickManager and gets the same ground
        // mask, money score and popup.
        Component<AiringTrickHandler>(trickManager, h => { h.pointsPerSecond = 450; h.groundRaycastLength = 0.2f; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });
        Component<WheelieTrickHandler>(trickManager, h => { h.minDistanceThreshold = 0.3f; h.groundedWheelMinDistance = 0.1f; h.minTimeThreshold = 0.2f; h.minSpeedThreshold = 1; h.pointsPerSecond = 270; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });
        Component<StoppieTrickHandler>(trickManager, h => { h.minDistanceThreshold = 0.3f; h.groundedWheelMinDistance = 0.1f; h.minTimeThreshold = 0.2f; h.minSpeedThreshold = 1; h.pointsPerSecond = 270; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });
        Component<BackFlipTrickHandler>(trickManager, h => { h.angleThreshold = 300; h.pointsPerFlip = 500; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });
        Component<FrontFlipTrickHandler>(trickManager, h => { h.angleThreshold = 60; h.pointsPerFlip = 500; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });
        Component<LandingTrickHandler>(trickManager, h => { h.perfectLandingPoints = 200; h.groundRaycastLength = 0.2f; h.obstaclesMask = ground; h.moneyScore = moneyScore; h.trickHandler = tricks; });

        Sprite completed = new Sprite("completed");
        GameObject widgets = Make("Goal widgets", canvas);
        widgets.AddComponent<AudioSource>();
        // Each goal widget starts inactive and carries an image, an animator, an Amount label and
        // the goal component set up by the caller.
        GameObject Widget<T>(string name, Action<T> set) where T : Component
        {
            GameObject widget = Make(name, widgets);
            widget.SetActive(false);
            widget.AddComponent<Image>();
            Animate(widget);
            Label("Amount", widget);
            Component(widget, set);
            return widget;
        }
        // The "level completed" label starts inactive, and the populator receives it alongside the
        // goal widgets.
        GameObject completedGoals = Label("Completed", widgets, "level completed").gameObject;
        completedGoals.SetActive(false);
        Component<GoalsListPopulator>(widgets, p =>
        {
            p.moneyGoal = Widget<MoneyGoal>("Money goal", g => { g.completedBackground = completed; g.moneyScore = moneyScore; });
            p.frontFlipGoal = Widget<FrontFlipGoal>("Front flip goal", g => g.completedBackground = completed);
            p.backFlipGoal = Widget<BackFlipGoal>("Back flip goal", g => g.completedBackground = completed);
            p.wheelieGoal = Widget<WheelieGoal>("Wheelie goal", g => g.completedBackground = completed);
            p.stoppieGoal = Widget<StoppieGoal>("Stoppie goal", g => g.completedBackground = completed);
            p.perfectLandingGoal = Widget<PerfectLandingGoal>("Perfect landing goal", g => g.completedBackground = completed);
            p.completedGoals = completedGoals;
        });

        GameObject fader = Make("Fader", canvas);
        Animate(fader).AddClip("Hide", 0.5f, "Hidden").AddClip("Reveal", 0.5f);
        PlayFader playFader = fader.AddComponent<PlayFader>();

        GameObject controls = Make("Controls", canvas);
        // The controls group is hidden, so gas, brake, lean and pause cannot be tapped until a
        // script shows it.
        Hidden(controls);
        Animate(controls).AddClip("Showing", 0, null, true);
        ControllButtons buttons = controls.AddComponent<ControllButtons>();
        // Each control's label shows its name, and the same name is the key in Controls.
        void Control(string name, Action<bool> press) => Controls[name] = (Label(name, controls, name).gameObject, press);
        Control("gas", buttons.MoveForward);
        Control("brake", buttons.MoveBackward);
        Control("lean-back", buttons.RotateCounterClockwise);
        Control("lean-forward", buttons.RotateClockwise);
        GamePlay gamePlay = controls.AddComponent<GamePlay>();

        GameObject countdown = Make("Countdown", canvas);
        // The countdown starts hidden, and its skip button calls the same StartScreen handler that
        // is linked to GamePlay.
        Hidden(countdown);
        Animate(countdown).AddClip("CountDown", 1, "CountDown").AddClip("Hide", 0, null, false);
        Label("Text", countdown);
        StartScreen startScreen = Component<StartScreen>(countdown, s => { s.initialColor = Color.white; s.finalColor = Color.red; s.gamePlay = gamePlay; });
        Button("skip", countdown, "skip", startScreen.OnButtonClick);

        GameObject objectives = Make("Objectives", canvas);
        // The objectives group is not hidden, so "go" can be tapped as soon as the level loads.
        objectives.AddComponent<CanvasGroup>();
        Animate(objectives);
        GameObject list = Make("List", objectives);
        list.AddComponent<VerticalLayoutGroup>();
        ObjectiveItem Objective(string name)
        {
            GameObject item = Make(name, list);
            Label("Goal", item, name);
            return Component<ObjectiveItem>(item, o => o.amountText = Label("Amount", item));
        }
        GoalScreen goalScreen = Component<GoalScreen>(objectives, s =>
        {
            s.titleText = Label("Title", objectives);
            s.timeLimit = Objective("time limit");
            s.moneyGoal = Objective("earn");
            s.backFlipGoal = Objective("back flips");
            s.frontFlipGoal = Objective("front flips");
            s.wheelieGoal = Objective("wheelie");
            s.stoppieGoal = Objective("stoppie");
            s.perfectLandingGoal = Objective("perfect landings");
            s.startScreen = startScreen;
        });
        Button("go", objectives, "go", goalScreen.OnClickListener);

        GameObject gameOverPanel = Make("Game over", canvas, "GameOver");
        Hidden(gameOverPanel);
        Animate(gameOverPanel).AddClip("Opened", 0, null, true);
        // The game over panel starts hidden with its own money counter, best score label and
        // next-level hint.
        GameOver gameOver = Component<GameOver>(gameOverPanel, g => { g.screenRevealDelay = 0.5f; g.gameStopDelay = 1; g.moneyCounter = Counter(gameOverPanel, moneyScore); g.fader = playFader; });
        Label("Best score", gameOverPanel).gameObject.AddComponent<BestScore>();
        GameObject hint = Make("Next level hint", gameOverPanel);
        hint.AddComponent<Image>();
        Label("Plays left", hint);
        Component<NextLevelHint>(hint, h => { h.minTimesPlayed = 1; h.unlockAfterPlays = 3; h.unlockedSprite = new Sprite("next level unlocked"); });
        GameObject overDouble = null;
        // overDouble is assigned after the lambda is created. The lambda reads the variable when
        // tapped, so it passes the finished button.
        overDouble = Button("over-double", gameOverPanel, "double cash", () => gameOver.DoubleCashPressed(overDouble));
        Button("over-restart", gameOverPanel, "restart", gameOver.OnRestartClicked);
        Button("over-exit", gameOverPanel, "exit", gameOver.OnExitClicked);

        GameObject timer = Make("Timer", canvas);
        Label("Time", timer);
        TimeLimit timeLimit = Component<TimeLimit>(timer, t => t.gameOver = gameOver);

        GameObject levelComplete = Make("Level complete");
        // LevelComplete gets the timer and money score, and is then handed to Victory.
        LevelComplete complete = Component<LevelComplete>(levelComplete, l => { l.timeLimit = timeLimit; l.moneyScore = moneyScore; });

        GameObject victoryPanel = Make("Victory", canvas);
        Hidden(victoryPanel);
        Animate(victoryPanel).AddClip("Opened", 0, null, true);
        Victory victory = Component<Victory>(victoryPanel, v => { v.screenRevealDelay = 0.5f; v.moneyCounter = Counter(victoryPanel, moneyScore); v.fader = playFader; v.levelComplete = complete; });
        GameObject nextButton = Button("win-next", victoryPanel, "next level", victory.OnNextLevelClicked);
        Component<NextLevelButton>(nextButton, n => { n.nextLevel = Label("Next", nextButton, "play next level").gameObject; n.nextVideo = Make("Video", nextButton); });
        GameObject winDouble = null;
        winDouble = Button("win-double", victoryPanel, "double cash", () => victory.DoubleCashPressed(winDouble));
        Button("win-restart", victoryPanel, "restart", victory.OnRestartClicked);
        Button("win-exit", victoryPanel, "exit", victory.OnExitClicked);
        // The finish object gets break forces of 1e6 and the bike mask 1 << 8 = 256, along with
        // both end screens.
        Component<GoldenWall>(Finish, w => { w.bikeBreakForce = 1e6f; w.riderBreakForce = 1e6f; w.bikeLayerMask = 1 << BikeLayer; w.victoryScreen = victory; w.gameOverScreen = gameOver; });

        GameObject pausePanel = Make("Pause menu", canvas);
        Hidden(pausePanel);
        Animate(pausePanel).AddClip("Opened", 0, null, true);
        PauseMenu pause = Component<PauseMenu>(pausePanel, p => p.fader = playFader);
        // Pausing also pauses the level timer, and resuming resumes it. The pause button sits
        // under the hidden controls group, so it shares their reachability.
        Button("pause", controls, "pause", () => { pause.OnPauseClicked(); timeLimit.PauseTimer(); });
        Button("resume", pausePanel, "resume", () => { pause.OnResumeClicked(); timeLimit.ResumeTimer(); });
        Button("pause-restart", pausePanel, "restart", pause.OnRestartClicked);
        Button("pause-exit", pausePanel, "exit", pause.OnExitClicked);
    }

    static MoneyCounter Counter(GameObject panel, MoneyScore moneyScore)
    {
        // The counter is a Money label with its own AudioSource that counts for 1 from the level's
        // money score.
        Text text = Label("Money", panel);
        text.gameObject.AddComponent<AudioSource>();
        return Component<MoneyCounter>(text.gameObject, m => { m.pointsCountDuration = 1; m.moneyScore = moneyScore; });
    }
}
