// The Unity editor's part: builds the levels, wires the inspector and the clips' events, and runs frames from keys on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Maps each level name to a builder that Application.LoadLevel runs after dropping every
    /// object not marked to be kept. Calling it again only overwrites the same five entries, so the
    /// tests can re-register before each load.
    /// </summary>
    public static void Register()
    {
        Application.levels["Intro"] = () =>
        {
            Make<MenuIntroMusic>("MenuIntroMusic");
            Make<IntroSkip>("IntroSkip");
        };
        Application.levels["DDR"] = BuildDDR;
        Application.levels["GoodEnd"] = () => Make<EndScript>("GoodEnd");
        Application.levels["BadEnd"] = () => Make<EndScript>("BadEnd");
        Application.levels["MainMenu"] = () => { };
    }

    /// <summary>
    /// Wires every field directly. The scripts' Awake and Start run only at the next Engine.Frame,
    /// so each reference set here is already in place when they run.
    /// </summary>
    static void BuildDDR()
    {
        // Order matters: the tests read sounds[1] as the Slap sound.
        Make<AudioManager>("AudioManager").sounds = new[] { Sound("Hammer"), Sound("Slap") };
        var score = Make<ScoreManager>("Score");
        score.gameObject.AddComponent<Text>();
        Make<ComboManager>("Combo");
        Make<BunnyController>("Bunny").gameObject.AddComponent<Animator>();
        var animations = Make<AnimationManager>("AnimationManager");
        animations.seiranAnim = Make<Animator>("Seiran");
        animations.reisenAnim = Make<Animator>("Reisen");
        animations.mochiAnim = Make<Animator>("Mochi");
        var seiran = animations.seiranAnim.gameObject.AddComponent<SeiranStuff>();
        seiran.animManager = animations;
        var reisen = animations.reisenAnim.gameObject.AddComponent<ReisenStuff>();
        reisen.arm = Inactive("Arm");
        // Takes the place of the clip's animation event: the stub Animator runs this as soon as
        // SetTrigger("Hammer") is called on Seiran.
        animations.seiranAnim.events["Hammer"] = () =>
        {
            seiran.HammerSound();
            seiran.ReisenTurn();
        };
        // Activates and then deactivates the arm in one call, so after a slap the arm is inactive
        // again, as a test checks.
        animations.reisenAnim.events["Slap"] = () =>
        {
            reisen.ActivateArm();
            reisen.DeactivateArm();
        };
        // The limits sit 0.3 either side of the Key at x = -3. A test hit at -3 scores 300, while
        // one at -4, beyond LeftLimit, scores 100 and breaks the combo.
        new GameObject("LeftLimit").transform.position = new Vector3(-3.3f, 0, 0);
        new GameObject("RightLimit").transform.position = new Vector3(-2.7f, 0, 0);
        var key = Make<DDRButtonScript>("Key", -3, "Key");
        key.keyToPress = KeyCode.Z;
        // The Key's 1.5-wide box meets a note's default 1 by 1 box when twice the x distance is
        // under 2.5. A note at -4 (distance 1) touches it; one at 3 (distance 6) does not.
        key.gameObject.AddComponent<Collider2D>().size = new Vector2(1.5f, 1);
        // The note is a template at x = 0 with the Arrow tag. It is set inactive below so that it
        // gets no Update or collisions of its own, and the generator receives it as spawnNote.
        var note = Make<NoteController>("Note", 0, "Arrow");
        note.keyToPress = KeyCode.Z;
        note.explosion = Inactive("Explosion");
        note.goodExplosion = Inactive("GoodExplosion");
        var arrow = note.gameObject.AddComponent<ArrowMovement>();
        (arrow.minSpeed1, arrow.maxSpeed1, arrow.minSpeed2, arrow.maxSpeed2, arrow.minSpeed3, arrow.maxSpeed3) = (2, 3, 3.5f, 4.5f, 5, 6);
        note.gameObject.AddComponent<Rigidbody2D>();
        note.gameObject.AddComponent<Collider2D>();
        note.gameObject.SetActive(false);
        var generator = Make<NoteGenerator>("Generator", 8, "Generator");
        (generator.spawnNote, generator.mincd, generator.maxcd) = (note.gameObject, 1, 2);
        var player = Make<PlayerController>("Player");
        (player.focusKey, player.normalSpeed, player.focusSpeed) = (KeyCode.LeftShift, 5, 2);
        player.gameObject.AddComponent<Rigidbody2D>();
        var time = Make<TimeManager>("Timer");
        time.gameObject.AddComponent<Text>();
        time.gameObject.AddComponent<Animator>();
        (time.goodEndScore, time.scoreManager, time.endManager) = (20000, score, Make<EndingManager>("EndingManager"));
        var stage = Make<StageController>("Stage");
        time.stageController = stage;
        stage.timeManager = time;
        stage.stageText = Make<Text>("StageText");
        stage.clientText = Make<Text>("ClientText");
        stage.spaceText = Make<Text>("SpaceText");
        stage.stageAudioSource = Make<AudioSource>("StageMusic");
        (stage.stage1theme, stage.stage2theme, stage.stage3theme) = (new AudioClip(), new AudioClip(), new AudioClip());
        stage.curtainAnim = Make<Animator>("Curtain");
        var stageAnimation = stage.gameObject.AddComponent<Animator>();
        // Play below fires this event at once, so stage 1 opens with time stopped. The chained
        // assignment makes StageAnim2 and StageAnim3 share one delegate.
        stageAnimation.events["StageAnim1"] = stage.StopTime;
        stageAnimation.events["StageAnim2"] = stageAnimation.events["StageAnim3"] = () =>
        {
            stage.ResetEverything();
            stage.StopTime();
            stage.CurtainOut();
        };
        stageAnimation.Play("StageAnim1");
    }

    static T Make<T>(string name, float x = 0, string tag = "Untagged") where T : Component, new()
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, 0, 0);
        return gameObject.AddComponent<T>();
    }

    static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    static Sound Sound(string name) => new Sound { name = name, clip = new AudioClip(), volume = 0.8f, pitch = 1 };

    /// <summary>
    /// Replays input lines of the form "seconds key [holdSeconds]" at 60 frames per second. For
    /// "1.5 Space", frames 0 to 89 run first, and then Space is pressed for frame 90.
    /// </summary>
    static void Main()
    {
        Register();
        Application.LoadLevel("Intro");
        var releases = new Dictionary<KeyCode, double>();
        int frame = 0;
        string shown = null;
        void Step()
        {
            // A held key is released before the first frame whose time reaches its release second;
            // every key added to held here also gets a release time.
            Input.held.RemoveWhere(key => releases[key] <= frame / 60.0);
            Engine.Frame(1 / 60f);
            var player = GameObject.Find("Player")?.transform.position;
            var parts = UnityEngine.Object.FindObjectsOfType<Text>().Select(text => text.text).Prepend(Application.loadedLevelName)
                .Append(player == null ? "" : $"player ({player.Value.x:0.00}, {player.Value.y:0.00})");
            // Empty parts are dropped, and only changed states are printed, so idle frames add no
            // output.
            var state = string.Join(" | ", parts.Where(part => part != ""));
            if (state != shown)
            {
                Console.WriteLine($"{frame / 60.0:0.00}s {state}");
                shown = state;
            }
            frame++;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // InvariantCulture keeps "1.5" meaning one and a half under any locale.
            var second = double.Parse(words[0], CultureInfo.InvariantCulture);
            // A time at or before the current frame runs no catch-up frames, and the press lands
            // on the next Step.
            while (frame / 60.0 < second)
            {
                Step();
            }
            var pressed = Enum.Parse<KeyCode>(words[1]);
            Input.pressed.Add(pressed);
            if (words.Length > 2)
            {
                Input.held.Add(pressed);
                releases[pressed] = second + double.Parse(words[2], CultureInfo.InvariantCulture);
            }
            Step();
        }
    }
}
