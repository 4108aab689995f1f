// The engine's part of the game: builds the scene that the scripts expect (empty objects stand in
// for models and images), runs frames, and turns typed commands into the scene's button presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DoozyUI;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Each command word maps to the object whose visibility gates it and the action it runs; a
    /// repeated command overwrites the earlier entry, and Load clears the table before rebuilding
    /// it.
    /// </summary>
    static Dictionary<string, (GameObject button, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// Every UIElement made through Element, in creation order; Load hides most of them at start,
    /// and State lists the visible ones.
    /// </summary>
    static List<UIElement> elements = new List<UIElement>();
    /// <summary>
    /// Reads PlayerController's private field named fly by reflection, so that State can report
    /// whether the plane is flying; State casts the value to bool.
    /// </summary>
    static FieldInfo flying = typeof(PlayerController).GetField("fly", BindingFlags.Instance | BindingFlags.NonPublic);
    public static PlayerController player;

    // Builds every object under an inactive root, then activates it, as the engine loads a scene.
    public static void Load()
    {
        buttons.Clear();
        elements.Clear();
        var root = new GameObject("Scene");
        // With the root inactive, AddComponent's Sync sends no Awake or OnEnable yet. Those run
        // only when the root is activated below, after every field and cross-reference has been
        // assigned, as in a loaded scene.
        root.SetActive(false);
        var scene = root.transform;
        Make("InitPlayerPrefs", scene).AddComponent<InitPlayerPrefs>();
        Make("Main Camera", scene).AddComponent<Camera>().gameObject.tag = "MainCamera";

        var assets = Make("Assets", scene);
        // Assets stays inactive after the root is shown. The explosion and the two stage objects
        // therefore never get messages and never turn up in FindObjectsOfType, and serve only as
        // prefabs to copy.
        assets.SetActive(false);
        var explosion = Make("FX_Explosion_Rubble", assets.transform);
        var meadow = Stage("Meadow", assets.transform, false);
        var rocks = Stage("Rocks", assets.transform, true);

        var plane = Make("Player", scene, 0, 5, 0);
        plane.tag = "Player";
        plane.AddComponent<Rigidbody>().drag = 5;
        plane.AddComponent<Collider>();
        player = plane.AddComponent<PlayerController>();
        // Make takes world coordinates, so each of the eight models lands at (0, 5, 0), the
        // plane's own position, with a zero offset. The count matches the eight shop cards built
        // below.
        player.Planes = Enumerable.Range(0, 8).Select(i => Make("Model " + i, plane.transform, 0, 5, 0)).ToArray();
        player.explosionPrefab = explosion.transform;

        var game = Make("Game", scene);
        var gameplay = game.AddComponent<GamePlayController>();
        var trace = game.AddComponent<TraceCreator>();
        // 25 matches the ground length that Stage builds.
        trace.sceneDistance = 25;
        trace.countScenePreInit = 4;
        (trace.stage1End, trace.stage2End, trace.stage3End, trace.stage4End, trace.stage5End, trace.stage6End) = (4, 8, 12, 16, 20, 24);
        trace.stage1 = new[] { meadow };
        // The five later stage fields share one array holding only the rock stage; the first stage
        // uses the meadow.
        trace.stage2 = trace.stage3 = trace.stage4 = trace.stage5 = trace.stage6 = new[] { rocks };
        game.AddComponent<InitFacebook>();
        game.AddComponent<InitAppMetricaPush>();
        game.AddComponent<MusicManager>();
        var ads = game.AddComponent<AdMobManager>();
        game.AddComponent<UIManager>();
        game.AddComponent<IAPGetNoAds>();

        var start = Element("StartPanel", scene).transform;
        var tutorial = start.gameObject.AddComponent<TutorialController>();
        tutorial.enableTutorialBtn = Button("tutorial", start, tutorial.StartTutorail);
        var gift = start.gameObject.AddComponent<AdsBonus>();
        gift.btnGift = Button("gift", start, gift.InvokeAds);
        var layout = start.gameObject.AddComponent<UIMainMenuLayout>();
        layout.withNoAds = Make("With No Ads", start);
        layout.withoutNoAds = Make("Without No Ads", start);
        // This button sits under withNoAds, so OnScreen reports it only while that object and its
        // parents are active.
        Button("noads", layout.withNoAds.transform, () => Console.WriteLine("The purchase did not go through: there is no app store here."));
        var rate = start.gameObject.AddComponent<RateUs>();
        Label("Money", start).gameObject.AddComponent<UIMoney>();
        Label("Best", start).gameObject.AddComponent<UIBestScore>();
        // StartPanel is hidden before GamePlay is shown, and only then does the flight start.
        Button("play", start, () => { UIManager.HideUiElement("StartPanel", false); UIManager.ShowUiElement("GamePlay"); gameplay.StartFly(); });
        Button("shop", start, () => { UIManager.HideUiElement("StartPanel", false); UIManager.ShowUiElement("PlaneShop"); });
        Button("rate", start, rate.Rate);
        Button("music", start, () => UIManager.Instance.isMusicOn = !UIManager.Instance.isMusicOn);

        var play = Element("GamePlay", scene).transform;
        play.gameObject.AddComponent<ScoreController>().scoreText = new[] { Label("Score", play) };
        Button("tap", play, gameplay.ChangeDir);
        // Pause has no buttons; only the back command shows or hides it.
        Element("Pause", scene);

        var end = Element("EndGame", scene).transform;
        var endGame = Make("Results", end).AddComponent<EndGameController>();
        endGame.scoreEnd = new[] { Label("End Score", endGame.transform) };
        endGame.bestScore = new[] { Label("End Best", endGame.transform) };
        // Restart and home both call ads.OpenEndGame before switching panels, then reset the game
        // each in its own way.
        Button("restart", end, () => { ads.OpenEndGame(); UIManager.HideUiElement("EndGame", false); UIManager.ShowUiElement("GamePlay"); gameplay.Restart(); });
        Button("home", end, () => { ads.OpenEndGame(); UIManager.HideUiElement("EndGame", false); UIManager.ShowUiElement("StartPanel"); gameplay.SetToHome(); });

        var chance = Element("SecondChance", scene).gameObject.AddComponent<UISecondChance>();
        chance.countTime = Label("Countdown", chance.transform);
        Button("revive", chance.transform, chance.InvokeSecondChance);
        Button("gotit", Element("Tutorial", scene).transform, () => { tutorial.EndTutorial(); UIManager.HideUiElement("Tutorial", false); gameplay.StartFly(); });
        Element("321", scene).gameObject.AddComponent<Countdown>();

        var shopPanel = Element("PlaneShop", scene).transform;
        var shop = shopPanel.gameObject.AddComponent<PlaneShopController>();
        Make("Swipe", shopPanel).AddComponent<LeanSwipeDirection4>();
        // The pages carry the category PlaneShop, while the UIManager show and hide calls used
        // here look only in Uncategorized, so those calls never touch the pages. State prints the
        // pages with their parent in front, as PlaneShop/Page1.
        var pages = new[] { Element("Page1", shopPanel, "PlaneShop").transform, Element("Page2", shopPanel, "PlaneShop").transform };
        shop.planes = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Each pass gets its own copy for the lambdas to capture. If they captured i, every
            // card would act on 8, the value i holds after the loop.
            int n = i;
            // Integer division puts cards 0 to 3 on Page1 and 4 to 7 on Page2: card 5 gives 5 / 4
            // = 1, the second page.
            var card = (shop.planes[i] = Make("Plane " + i, pages[i / 4])).transform;
            Element("PlaneChoosed", card, "PlaneShop");
            // The command and the object name differ here: typing "select 3" presses the object
            // named Bought on card 3.
            Button("select " + i, card, () => shop.ChangePlane(n), "Bought");
            Button("buy " + i, card, () => shop.BuyPlane(n), "UIB - Buy");
        }
        Button("close", shopPanel, () => { UIManager.HideUiElement("PlaneShop", false); UIManager.ShowUiElement("StartPanel"); });

        root.SetActive(true);
        // The elements that start hidden in the scene.
        foreach (var e in elements.Where(e => e.elementName != "StartPanel" && e.elementName != "Page1"))
            e.Hide(true);
        // One frame right away sends Start to each enabled script before the first typed command.
        Engine.Frame();
    }

    // A stage prefab, 25 long: ground, two coins and a low hill in the centre lane, then either an
    // enemy and birds beside it, or a tall rock in it.
    static GameObject Stage(string name, Transform assets, bool rock)
    {
        var stage = Make(name, assets).transform;
        Box("Ground", stage, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 25));
        // Coins are triggers at y 5, the height where the plane starts, placed at z -10 and -6,
        // ahead of the hill; Box tags them Coin.
        Box("Coin", stage, new Vector3(0, 5, -10), new Vector3(1, 1, 1), true);
        Box("Coin", stage, new Vector3(0, 5, -6), new Vector3(1, 1, 1), true);
        // The hill is 2 tall on ground whose top is at y 0, so its top is at y 2, below the plane.
        Box("Hill", stage, new Vector3(0, 1, 0), new Vector3(4, 2, 8));
        if (rock)
            Box("Rock", stage, new Vector3(0, 4, 8), new Vector3(4, 8, 2));
        else
        {
            // The enemy stands 4 to the side of the centre lane. State reports it while its
            // Animator's Attack bool is set.
            var enemy = Make("Enemy", stage, 4, 0, 0);
            enemy.AddComponent<Animator>();
            enemy.AddComponent<Attacker>();
            Make("Birds", stage, -6, 12, 0).AddComponent<BirdsMove>();
        }
        return stage.gameObject;
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set first and the position second. The position setter stores the offset
        // from the parent, so the numbers passed in are world coordinates.
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static void Box(string name, Transform parent, Vector3 centre, Vector3 size, bool coin = false)
    {
        var box = Make(name, parent, centre.x, centre.y, centre.z).AddComponent<Collider>();
        box.size = size;
        // Only coins are triggers. Every other box is solid, so touching it sends OnCollisionEnter
        // instead of OnTriggerEnter.
        box.isTrigger = coin;
        if (coin) box.gameObject.tag = "Coin";
    }

    static UIElement Element(string name, Transform parent, string category = "Uncategorized")
    {
        var e = Make(name, parent).AddComponent<UIElement>();
        // The element takes its object's name, and that name is what the UIManager calls look up.
        e.elementName = name;
        e.elementCategory = category;
        elements.Add(e);
        return e;
    }

    static Text Label(string name, Transform parent) => Make(name, parent).AddComponent<Text>();

    static GameObject Button(string command, Transform parent, Action press, string name = null)
    {
        // With no name given, the object is named after the command.
        var b = Make(name ?? command, parent);
        buttons[command] = (b, press);
        return b;
    }

    // A button works only while it is shown.
    public static bool OnScreen(string button) => buttons[button].button.activeInHierarchy;

    // Runs one command; a press, a swipe or the back key is followed by one frame.
    public static void Do(string line)
    {
        // Splitting drops repeated spaces, and the join below rebuilds the command with single
        // spaces, so "select   3" matches the key "select 3".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var command = string.Join(" ", words);
        float x = 0, y = 0;
        // A wait needs exactly one number and runs round(x / 0.02) frames, so wait 1 runs 50
        // frames; anything unparsable falls through to the unknown-command message. Existence is
        // checked before OnScreen, because OnScreen's dictionary lookup throws on an unknown key.
        if (command == "state") State();
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out x))
            for (int i = 0; i < Math.Round(x / 0.02f); i++) Engine.Frame();
        else if (words.Length == 3 && words[0] == "swipe" && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            Press(() => LeanTouch.Swipe(x, y));
        else if (command == "back")
            Press(() =>
            {
                // The pause flag flips first, and the Pause element then follows it: shown when
                // the game is now paused, hidden when it resumes.
                UIManager.TogglePause();
                if (UIManager.Instance.gamePaused) UIManager.ShowUiElement("Pause");
                else UIManager.HideUiElement("Pause", false);
            });
        else if (!buttons.ContainsKey(command)) Console.WriteLine("Unknown command: " + command);
        else if (!OnScreen(command)) Console.WriteLine("The button '" + command + "' is not on screen.");
        else Press(buttons[command].press);
    }

    static void Press(Action press)
    {
        // A failing action is printed rather than ending the session, and the frame still runs.
        try { press(); }
        catch (Exception e) { Console.WriteLine(e); }
        Engine.Frame();
    }

    static void State()
    {
        // All eight cards hold an element named PlaneChoosed, so shop elements get their parent's
        // name in front: card 2's prints as Plane 2/PlaneChoosed.
        var shown = elements.Where(e => e.gameObject.activeInHierarchy).Select(e => e.elementCategory == "PlaneShop" ? e.transform.parent.gameObject.name + "/" + e.elementName : e.elementName);
        Console.WriteLine("Shown: " + string.Join(", ", shown));
        Console.WriteLine("Buttons: " + string.Join(", ", buttons.Keys.Where(OnScreen)));
        // Only texts on active objects are found, so the labels of hidden panels are not printed.
        foreach (var t in Object.FindObjectsOfType<Text>())
            Console.WriteLine(t.name + ": " + t.text);
        // An inactive player object reads as crashed without fly being looked at.
        var status = !player.gameObject.activeSelf ? "crashed" : (bool)flying.GetValue(player) ? "flying" : "not flying";
        // The roll is the z Euler angle in whole degrees.
        Console.WriteLine("Plane: " + player.transform.position + ", roll " + Mathf.RoundToInt(player.transform.eulerAngles.z) + ", " + status);
        Console.WriteLine("Volume: " + AudioListener.volume);
        foreach (var a in Object.FindObjectsOfType<Attacker>().Where(a => a.GetComponent<Animator>().GetBool("Attack")))
            Console.WriteLine("Enemy attacking at " + a.transform.position);
    }
}

// The "321" element as the scene sets it up: it hides itself 3 seconds after it is shown, and its
// hide starts the flight.
public class Countdown : MonoBehaviour
{
    /// <summary>
    /// Set on every OnEnable, so each showing restarts the three seconds.
    /// </summary>
    float shownAt;

    void OnEnable() => shownAt = Time.time;

    void Update()
    {
        // Time.time advances only while the time scale is above zero, so a pause also holds the
        // countdown.
        if (Time.time - shownAt < 3) return;
        // Hiding deactivates the object, which stops Update, so StartFly runs once per showing.
        GetComponent<UIElement>().Hide(false);
        FindObjectOfType<GamePlayController>().StartFly();
    }
}
