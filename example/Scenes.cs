/*
 * Builds each scene in code for the engine: Register maps every scene name to a builder, and the
 * builders create objects through Obj, Item, Btn and Txt, set the fields the game's scripts read
 * and add the button listeners. Builders run inside Engine's scene swap while building is set, so
 * no Awake or OnEnable fires until the whole scene exists. The swap then wakes the new root
 * objects in creation order, so every field set here is in place before any script wakes. Objects
 * built inactive stay asleep until something activates them. Names matter, because Host finds
 * buttons, triggers and the Player by name.
 */
using System;
using System.Linq;
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, with the components, Inspector values and OnClick lists
/// that the scripts read. There is no art.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One objective per level, in level order: index 0 belongs to the button Level1.
    /// </summary>
    static readonly string[] Tasks =
    {
        "Defend your friend before he gets hurt.",
        "Steal the breakfast from the kitchen.",
        "Put the kick-me signs on two students.",
        "Steal the papers from the teacher's desk.",
        "Steal the junior's lunch bag.",
        "Puncture the teacher's new car.",
        "Steal the football and take it to the arena.",
        "Beat the gangster who challenges you.",
        "Beat the guard.",
        "Escape from the school.",
    };

    /// <summary>
    /// Registering again under a name replaces the builder, and Engine.Boot doesn't clear the
    /// table, so Host.Boot can call this after each boot.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Splash", () =>
        {
            // Built first in every scene, so the ads components wake before the scene's own
            // scripts.
            Ads();
            Splash splash = Obj("Splash").AddComponent<Splash>();
            // Built inactive, so the Alert object gets no Awake until it is shown.
            splash.Alert = Obj("Alert", null, false);
            Btn("Quit", splash.Quit);
        });
        Engine.Register("Main Menu", () =>
        {
            Ads();
            Menu menu = Obj("Menu").AddComponent<Menu>();
            menu.gameObject.AddComponent<AudioSource>();
            menu.loading = Obj("Loading", null, false);
            // Its parent is the inactive Loading object, so the text stays hidden and asleep along
            // with it.
            menu.LoadingText = Txt("LoadingText", menu.loading.transform);
            menu.CashText = Txt("CashText");
            Btn("Play", menu.Play);
            Btn("MoreGames", menu.MoreGames);
            Btn("RateUs", menu.RateUs);
            Btn("FreeCash", menu.FreeCash_Fun);
            internetChecker checker = Obj("InternetChecker").AddComponent<internetChecker>();
            checker.AlertCanvas = Obj("AlertCanvas", null, false);
            // Parented to the inactive AlertCanvas, so Host's click finds this Quit inactive until
            // the canvas is shown.
            Btn("Quit", checker.Quit, checker.AlertCanvas.transform);
        });
        Engine.Register("LevelSelection", LevelSelectionScene);
        Engine.Register("GamePlay", GamePlayScene);
        // The three ad test scenes share one builder, and each load makes a fresh admobdemo.
        foreach (string scene in new[] { "Test", "RewardedVideoAdScene", "NativeAdScene" })
            Engine.Register(scene, () =>
            {
                Ads();
                Obj("AdsTest").AddComponent<admobdemo>();
            });
    }

    static void LevelSelectionScene()
    {
        Ads();
        LevelSelection selection = Obj("LevelSelection").AddComponent<LevelSelection>();
        selection.loading = Obj("Loading", null, false);
        selection.LoadingText = Txt("LoadingText", selection.loading.transform);
        selection.CashText = Txt("CashText");
        selection.description = Txt("Description");
        // Starts inactive; the script receives the button's Transform, not the Button.
        selection.PlayBtn = Btn("Play", selection.Play_Fun, null, false).transform;
        selection.tasks = Tasks;
        selection.levels = Obj("Levels").transform;
        Transform grid = Obj("Grid", selection.levels).transform;
        // Ten level buttons, Level1 to Level10, each with a Label showing its number and a Lock
        // image.
        for (int i = 0; i < 10; i++)
        {
            // Copies the loop index so each listener keeps its own value; capturing i itself would
            // make every button call PlayLevel(10) once the loop ends. Here Level3's button calls
            // PlayLevel(2).
            int level = i;
            Button button = Btn("Level" + (i + 1), () => selection.PlayLevel(level), grid);
            // Every level starts locked: Host reports a locked button and does nothing, so
            // interactable must be set before a level can be clicked.
            button.interactable = false;
            Txt("Label", button.transform, (i + 1).ToString());
            Obj("Lock", button.transform).AddComponent<Image>();
        }
        Btn("Back", selection.BackButton);
        Btn("FreeCash", selection.FreeCash_Fun);
    }

    static void GamePlayScene()
    {
        Ads();
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        // Ten values, one per level: 60 seconds for the first, rising by 10 to 150 for the tenth.
        gm.times = new float[] { 60, 70, 80, 90, 100, 110, 120, 130, 140, 150 };
        GameObject player = Obj("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        // Host.Touch sends OnTriggerEnter and OnTriggerExit to the Player object, and this
        // component turns them into the action button's state.
        Conditioner conditioner = player.AddComponent<Conditioner>();
        conditioner.Trays = Obj("HandTray", player.transform, false);
        conditioner.Paper = Obj("HandPaper", player.transform, false);
        conditioner.Bag = Obj("HandBag", player.transform, false);
        conditioner.Ball = Obj("HandBall", player.transform, false);
        // Kept in a local because the crouch button's listener below toggles it directly.
        vThirdPersonController controller = player.AddComponent<vThirdPersonController>();
        gm.Player = player.transform;
        gm.playerCam = Obj("PlayerCam").AddComponent<OrbitCamera>().transform;
        gm.WalkingStudents = Obj("WalkingStudents").transform;

        // Each level: 0 the spawn point, 1 its interactables, 2 the target, 3 its guards, 4 the alarm.
        gm.levels = Obj("Levels").transform;
        for (int i = 0; i < 10; i++)
        {
            // Obj names it Level1 to Level10 from the zero-based i, and every level starts
            // inactive.
            Transform level = Obj("Level" + (i + 1), gm.levels, false).transform;
            // Spawn points sit 100 units apart along x, so Level4's is at (300, 0, 0).
            Obj("Spawn", level).transform.position = new Vector3(100 * i, 0, 0);
            Transform items = Obj("Items", level).transform;
            Obj("Target", level, false);
            Obj("Guards", level);
            Obj("Alarm", level, false);
            // The i tests are zero-based: i == 1 fills Level2, whose objective in Tasks is the
            // breakfast.
            if (i == 1)
            {
                Item("Tray", items);
                // The drop spot is itself touchable and holds an inactive PlacedTray beside its
                // Marker.
                Transform drop = Item("TrayDrop", items);
                Obj("PlacedTray", drop, false);
                Obj("Marker", drop);
            }
            if (i == 2)
            {
                Transform kickMes = Obj("KickMes", items).transform;
                for (int k = 0; k < 2; k++)
                {
                    // k == 0 makes only the first of the two KickMe targets active at the start.
                    Transform kickMe = Item("KickMe", kickMes, k == 0);
                    Obj("Sign", kickMe, false);
                    Obj("Marker", kickMe);
                }
                Item("CameraRay", items);
            }
            if (i == 3)
                Item("Paper", items);
            if (i == 4)
                Item("Bag", items);
            if (i == 5)
                Obj("Puncture", Item("TeacherCar", items), false);
            if (i == 6)
                Item("Ball", items);
        }

        // Built with no listener; the same button is handed to GameManager as skipBtn and to the
        // TimelineController below.
        Button skip = Btn("skipBtn", null);
        gm.skipBtn = skip.transform;
        // Starts inactive; Conditioner shows it when the player's trigger is entered and hides it
        // on exit.
        gm.ActionBtn = Btn("ActionBtn", gm.ActionBtn_Fun, null, false).transform;
        TimelineController timeline = gm.ActionBtn.gameObject.AddComponent<TimelineController>();
        timeline.SkipButton = skip;
        // Three seconds long, like every cutscene asset below.
        timeline.OverideThisTimeline = new TimelineAsset { name = "ActionTimeline", duration = 3 };
        TimelineManager manager = Obj("TimelineManager").AddComponent<TimelineManager>();
        // One director per Cutscene name, made in the enum's order, so TimelineManager's
        // Timelines[(int)cutscene] lands on the director of that cutscene; each director's object
        // starts inactive.
        manager.Timelines = Enum.GetNames(typeof(Cutscene)).Select(cutscene =>
        {
            GameObject go = Obj(cutscene, manager.transform, false);
            PlayableDirector director = go.AddComponent<PlayableDirector>();
            director.playableAsset = new TimelineAsset { name = cutscene, duration = 3 };
            TimelineEvents events = go.AddComponent<TimelineEvents>();
            events.OnTimelineStart = new UnityEvent();
            // Each cutscene stops the level timer when it starts and restarts it when it ends.
            events.OnTimelineStart.AddListener(gm.Timer_Stop);
            events.OnTimelineEnd = new UnityEvent();
            events.OnTimelineEnd.AddListener(gm.Timer_Start);
            return director;
        }).ToArray();

        gm.GameWinPanel = Obj("WinPanel", null, false).transform;
        gm.nextbtn = Btn("Next", gm.Next, gm.GameWinPanel).transform;
        // Several panels carry buttons named Menu and Restart; Host's click uses the first active,
        // interactable one, so only the open panel's button answers.
        Btn("Menu", gm.Menu, gm.GameWinPanel);
        gm.GameFailedPanel = Obj("FailedPanel", null, false).transform;
        Btn("Restart", gm.Restart, gm.GameFailedPanel);
        Btn("Menu", gm.Menu, gm.GameFailedPanel);
        gm.PausePanel = Obj("PausePanel", null, false).transform;
        Btn("Resume", gm.Resume, gm.PausePanel);
        Btn("Restart", gm.Restart, gm.PausePanel);
        Btn("Menu", gm.Menu, gm.PausePanel);
        gm.SkipPanel = Obj("SkipPanel", null, false).transform;
        Btn("SkipYes", gm.SkipYes, gm.SkipPanel);
        gm.ExtraTimePanel = Obj("ExtraTimePanel", null, false).transform;
        Btn("Yes", gm.ExtraTimeYes, gm.ExtraTimePanel);
        Btn("No", gm.ExtraTimeNo, gm.ExtraTimePanel);
        gm.loading = Obj("Loading", null, false).transform;
        Btn("Pause", gm.Pause);
        Btn("Skip", gm.SkipOpen);
        Btn("FreeCash", gm.FreeCash_Fun);
        gm.CombatBtns = Obj("CombatBtns", null, false).transform;
        // The crouch button flips the controller's isCrouching directly and logs the new value.
        gm.CrouchBtn = Btn("CrouchBtn", () =>
        {
            controller.isCrouching = !controller.isCrouching;
            Debug.Log("isCrouching = " + controller.isCrouching);
        }).transform;
        // An inactive hint under the crouch button.
        Obj("CrouchHint", gm.CrouchBtn, false);
        gm.timertxt = Txt("timertxt");
        gm.Earnings = Txt("Earnings");
        gm.MissionBrief = Txt("MissionBrief", Obj("MissionPanel").transform);
        gm.StartObjective = Txt("StartObjective");
    }

    /// <summary>The ads object, its components in this order, in every scene.</summary>
    static void Ads()
    {
        // Each scene builds its own Ads object, since a swap destroys every root not marked kept.
        GameObject ads = Obj("Ads");
        ads.AddComponent<AdmobScript>();
        ads.AddComponent<Adds>();
        ads.AddComponent<InterstitialAdTest>();
        ads.AddComponent<AdViewTest>();
        ads.AddComponent<NativeAdScene>();
        ads.AddComponent<GoogleAnalyticsV4>();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // The parent is set before activity, so the object's state is checked against its real
        // parent.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // SetActive(true) on a new object changes nothing; false makes it, and any children added
        // later, inactive in the hierarchy.
        go.SetActive(active);
        return go;
    }

    /// <summary>An interactable the player can touch.</summary>
    static Transform Item(string name, Transform parent, bool active = true)
    {
        // The BoxCollider lets Host's touch and leave find the item; every interactable also gets
        // a MapMarker.
        GameObject go = Obj(name, parent, active);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MapMarker>();
        return go.transform;
    }

    static Button Btn(string name, UnityAction onClick, Transform parent = null, bool active = true)
    {
        Button button = Obj(name, parent, active).AddComponent<Button>();
        // A null listener, as for skipBtn, leaves onClick empty.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Text Txt(string name, Transform parent = null, string text = "")
    {
        // Text starts empty unless a label is passed.
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
}
