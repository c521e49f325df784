// The start: plays Unity's part for this game. It builds the three scenes in code, under the names the scripts use,
// runs them on the engine stand-in in stubs/ and takes one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.UI;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs until Application.Quit sets HasQuit or standard input ends, one command per line.
    /// </summary>
    public static void Main()
    {
        // Launch builds 0_MainMenu and runs its Awake methods before the first line is read, so
        // commands can reach its objects at once; Start methods wait for the first frame, that is
        // the first wait.
        Start();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Launches the game with its scenes in build order, on 0_MainMenu.</summary>
    public static void Start() => Engine.Launch(("0_MainMenu", MainMenu), ("1_Selection", Selection), ("2_GamePlay", GamePlay));

    /// <summary>
    /// The GameObject constructor registers the object with the engine, so making it is all a scene
    /// builder needs. An inactive one is still reached by the host's Find but not by
    /// GameObject.Find, and its scripts get no Awake until a frame finds it active. Setting the
    /// parent keeps the world position.
    /// </summary>
    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.SetActive(active);
        if (parent != null) made.transform.parent = parent.transform;
        return made;
    }

    /// <summary>
    /// Always active; the component is what is returned, so callers reach the object through its
    /// gameObject.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, true, parent).AddComponent<T>();

    /// <summary>
    /// Names count from 1: Twelve("Lock", true) makes Lock1 to Lock12, with Lock1 at index 0.
    /// </summary>
    static GameObject[] Twelve(string name, bool active) => Enumerable.Range(1, 12).Select(i => Make(name + i, active)).ToArray();

    static void MainMenu()
    {
        Make<GameManager>("GameManager");
        Make<BgSoundController>("BgSoundController");
        var ads = Make<TsAdsManager>("TsAdsManager");
        ads.PSBannerID = "sample-banner";
        ads.PSInterstitialID = "sample-interstitial";
        ads.PSUnityID = "sample-unity";
        ads.GooglePackage = "com.example.game";
        ads.BannerPosition = AMPosition.Bottom;
        ads.GameAccount = AccountName.JalvaNex;
        ads.GameGenre = GameType.Game3D;
        Make<MainMenuScript>("MainMenu").Dialog = Make("Dialog", false);
        Make<ButtonEffect>("PlayButton");
        Make<ArrowEffect>("Arrow");
        Make<tk2dSprite>("Title").gameObject.AddComponent<BlinkEffect>();
        Make<AnimationScript>("Runner");
        Make<AnimationScript1>("Cloud");
    }

    static void Selection()
    {
        var levels = Make<LevelsScript>("Levels");
        levels._levels = Twelve("Level", true);
        foreach (var level in levels._levels) level.AddComponent<tk2dButton>();
        levels.locks = Twelve("Lock", true);
        levels.outlines = Twelve("Outline", false);
        levels.loadingMenu = Make("LoadingMenu", false);
        // Filling sits under the inactive LoadingMenu, so it is inactive in the hierarchy until
        // the menu is shown.
        levels.filling = Make<tk2dClippedSprite>("Filling", levels.loadingMenu).gameObject;
        Make<tk2dButton>("Play");
        Make<tk2dButton>("Back");
    }

    static void GamePlay()
    {
        var game = Make<GamePlayScript>("GamePlay");
        game.LPlay = Twelve("LPlay", false);
        game.popups = new[] { "PausePopup", "FailPopup", "WinPopup", "LastWinPopup", "TimeUpPopup" }.Select(n => Make(n, false)).ToArray();
        game.convas = Make("Convas");
        Make<tk2dTextMesh>("Timer");
        Make<tk2dTextMesh>("Power_Boost");
        Make("TimerBg");
        Make("Pause");
        var mud = Make<MudScript>("Superhero");
        mud.gameObject.tag = "Player";
        mud.filling = Make<Image>("HealthFilling");
        mud.p_filling = Make<Image>("ShieldFilling");
        // The engine's Image starts full, so only the shield bar is set to start empty.
        mud.p_filling.fillAmount = 0;
        mud.fire = Make("Fire", false);
        mud.shield = Make("Shield", false);
        Make<CollisionScript>("Completion_Point");
        Make("Ground").tag = "Mud";
        Make<MoveTarget>("Platform");
        Make<MoveTarget1>("Platform1");
        Make<MoveTarget2>("Platform2");
        var enemy = Make<Health>("Enemy");
        // The chained assignment gives both 100, so the health bar starts at 100 over 100.
        enemy.CurrentHealth = enemy.max_Health = 100;
        enemy.gameObject.AddComponent<EnemyHealthController>();
        Make("Body", true, enemy.gameObject);
        // HealthBar sits two levels under Enemy, inside HealthCanvas; BarFrame and BarFilling go
        // under HealthBar.
        var bar = Make("HealthBar", true, Make("HealthCanvas", true, enemy.gameObject));
        Make("BarFrame", true, bar);
        Make<Image>("BarFilling", bar);
    }

    /// <summary>Carries out one command; one it cannot read, or an object it cannot find, gets a line saying so.</summary>
    public static void Command(string line)
    {
        // Repeated spaces are skipped; an empty line leaves no words, and words[0] then throws
        // into the catch below, as does any missing argument.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become whole frames of unscaled time, so "wait 0.1" runs 5 frames
                    // whatever timeScale is, and a wait under half a frame runs none.
                    for (int frames = (int)MathF.Round(Number(words[1]) / Engine.Frame); frames > 0; frames--) Engine.Step();
                    break;
                case "tap":
                    // An optional fourth word is parsed as an integer and passed to the method, as
                    // in "tap Levels btnLevel 3"; without it the method gets null.
                    Find(words[1]).SendMessage(words[2], words.Length > 3 ? int.Parse(words[3]) : null);
                    break;
                case "key":
                    // The key counts as held only during the next frame run.
                    Engine.Hold(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "touch":
                    Engine.Touch(Find(words[1]), Find(words[2]));
                    break;
                case "leave":
                    Engine.Leave(Find(words[1]), Find(words[2]));
                    break;
                case "enter":
                    Engine.Enter(Find(words[1]), Find(words[2]));
                    break;
                case "set":
                    Set(Find(words[1]), words[2], words[3]);
                    break;
                case "pref":
                    // Stored as a float, so PlayerPrefs.GetInt on the same key reads 0.
                    PlayerPrefs.SetFloat(words[1], Number(words[2]));
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a script's exception in TargetInvocationException, so the inner
            // one's message is printed when there is one.
            Console.WriteLine("Cannot do '" + line + "': " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Finds inactive objects too, as the inspector does.</summary>
    static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

    /// <summary>Sets a field of one of the object's components, as Unity's inspector does.</summary>
    static void Set(GameObject target, string field, string value)
    {
        // Takes the first component with a public field of that name, in the order the components
        // were added.
        var component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(field) != null)
            ?? throw new ArgumentException(target.name + " has no field " + field);
        var info = component.GetType().GetField(field);
        // Enums parse by member name, as in "set TsAdsManager BannerPosition Top"; other types
        // convert with the invariant culture, so "True" becomes a bool and "25" a float.
        info.SetValue(component, info.FieldType.IsEnum ? Enum.Parse(info.FieldType, value)
            : Convert.ChangeType(value, info.FieldType, CultureInfo.InvariantCulture));
    }

    static void Show(GameObject o)
    {
        var t = o.transform;
        Console.WriteLine($"{o.name}: {(o.activeSelf ? "active" : "inactive")}, position {t.position}, rotation {t.eulerAngles}, "
            + $"scale {t.localScale}, parent {(t.parent == null ? "none" : t.parent.gameObject.name)}");
        // Only Behaviour components are listed, so the Transform is left out; the four matched
        // types show their value instead of their enabled state.
        foreach (var c in o.GetComponents<Behaviour>())
            Console.WriteLine("  " + c.GetType().Name + c switch
            {
                tk2dTextMesh mesh => " text \"" + mesh.text + "\"",
                tk2dSprite sprite => " colour " + sprite.color,
                tk2dClippedSprite clipped => " clip " + clipped.ClipRect,
                Image image => " fill " + image.fillAmount.ToString("0.####"),
                _ => c.enabled ? " enabled" : " disabled"
            });
    }
}
