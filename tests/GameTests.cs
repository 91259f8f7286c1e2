/*
 * xUnit tests that play the DDR scene and its endings through the stub engine one frame at a time
 * and check the scripts' visible results. Engine state is static and shared (the scene list, the
 * Input sets, Time.timeScale), so parallel runs are turned off, and Load resets the time scale and
 * held keys first. Load also re-registers the builders and runs one Frame, which gives the new
 * scripts their Awake and Start. Press puts a key in Input.pressed for exactly one Frame, because
 * Frame clears that set at its end.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static T Find<T>() => Object.FindObjectOfType<T>();

    static void Frame() => Engine.Frame(1 / 60f);

    static void Press(KeyCode key)
    {
        Input.pressed.Add(key);
        Frame();
    }

    static void Load(string level)
    {
        // Loading DDR sets timeScale to 0, which would otherwise carry into the next test.
        Time.timeScale = 1;
        Input.held.Clear();
        Game.Register();
        Application.LoadLevel(level);
        Frame();
    }

    static TimeManager StartStage()
    {
        Load("DDR");
        Press(KeyCode.Space);
        return Find<TimeManager>();
    }

    /// <summary>
    /// A countdown of 0.001 is under one 1/60 s frame, so the next Frame ends the stage, as the
    /// assertions after each call show.
    /// </summary>
    static void EndStage(TimeManager time)
    {
        time.currentTime = 0.001f;
        Frame();
    }

    /// <summary>
    /// FindObjectsOfType lists objects in creation order and skips the inactive template, so Last
    /// is the note just spawned. The Frame then gives it its Start and its collisions at the new
    /// spot.
    /// </summary>
    static NoteController NoteAt(float x)
    {
        Find<NoteGenerator>().Spawn();
        var note = Object.FindObjectsOfType<NoteController>().Last();
        note.transform.position = new Vector3(x, 0, 0);
        Frame();
        return note;
    }

    static string Texts(StageController stage) => string.Join(" | ", stage.stageText.text, stage.clientText.text, stage.spaceText.text);

    [Fact]
    public void SpaceInIntroLoadsTheStageWhichEndsTheMenuMusic()
    {
        Load("Intro");
        var music = Find<MenuIntroMusic>();
        Press(KeyCode.Space);
        Assert.Equal("DDR", Application.loadedLevelName);
        // The kept music object survives the load into DDR and is gone one Frame later.
        Assert.Same(music, Find<MenuIntroMusic>());
        Frame();
        Assert.Null(Find<MenuIntroMusic>());
    }

    [Fact]
    public void StageOneWaitsForSpaceThenTheCountdownRuns()
    {
        Load("DDR");
        var stage = Find<StageController>();
        Assert.Equal("STAGE 1 | Client: Cirno | Press SPACE to continue", Texts(stage));
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.Space);
        Assert.Equal(" |  | ", Texts(stage));
        Frame();
        Assert.True(stage.timeManager.currentTime < 60);
    }

    [Fact]
    public void CountdownShowsWholeSecondsAndBlinksFromTwentyDown()
    {
        Load("DDR");
        var time = Find<TimeManager>();
        time.currentTime = 20.6f;
        Frame();
        // A time of 20.6 shows as 21 with no blink yet; at 20 the Blink bool turns on.
        Assert.Equal("21", time.GetComponent<Text>().text);
        Assert.False(time.GetComponent<Animator>().bools["Blink"]);
        time.currentTime = 20;
        Frame();
        Assert.True(time.GetComponent<Animator>().bools["Blink"]);
    }

    [Fact]
    public void EachStageEndLeadsToTheNextStage()
    {
        var time = StartStage();
        // This note stays in play, so the stage end must remove every Arrow.
        NoteAt(2);
        var stage = time.stageController;
        EndStage(time);
        Assert.Equal("STAGE 2 | Client: Kotohime | Press SPACE to continue", Texts(stage));
        Assert.Same(stage.stage2theme, stage.stageAudioSource.clip);
        Assert.True(stage.stageAudioSource.isPlaying);
        Assert.Equal("CurtainIn", stage.curtainAnim.state);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Arrow"));
        Assert.Equal(0, Find<NoteGenerator>().timeToSpawn);
        Assert.Equal(time.startingTime, time.currentTime);
        Press(KeyCode.Space);
        EndStage(time);
        Assert.Equal("STAGE 3 | Client: Yuuka | Press SPACE to continue", Texts(stage));
        Assert.Same(stage.stage3theme, stage.stageAudioSource.clip);
    }

    [Theory]
    [InlineData(20000, "GoodEnd")]
    [InlineData(19900, "BadEnd")]
    public void TheScoreAfterStageThreePicksTheEnding(int score, string ending)
    {
        var time = StartStage();
        EndStage(time);
        Press(KeyCode.Space);
        EndStage(time);
        Press(KeyCode.Space);
        // A score of 20000 equals goodEndScore and gives GoodEnd, while 19900 falls short, so the
        // exact threshold counts as a good end.
        time.scoreManager.score = score;
        EndStage(time);
        Assert.Equal(ending, Application.loadedLevelName);
    }

    [Fact]
    public void GeneratorSpawnsANoteAtItselfWhenItsCooldownRunsOut()
    {
        StartStage();
        var generator = Find<NoteGenerator>();
        var cooldown = generator.spawnTime;
        Assert.InRange(cooldown, generator.mincd, generator.maxcd);
        int frames = 0;
        // The 200-frame cap ends the loop if no note ever appears; the check allows up to two
        // frames past the cooldown.
        for (; frames < 200 && Find<NoteController>() == null; frames++)
        {
            Frame();
        }
        Assert.InRange(frames / 60f, cooldown, cooldown + 2 / 60f);
        Assert.Equal(generator.transform.position.x, Find<NoteController>().transform.position.x);
    }

    [Fact]
    public void NotesMoveLeftAtASpeedOfTheCurrentStage()
    {
        // currentStage 1 is the second stage, so the speed comes from the second pair of bounds.
        StartStage().currentStage = 1;
        var arrow = NoteAt(2).GetComponent<ArrowMovement>();
        Assert.InRange(arrow.speed, arrow.minSpeed2, arrow.maxSpeed2);
        Assert.Equal(2 - arrow.speed / 60, arrow.transform.position.x, 0.001f);
    }

    [Fact]
    public void ZOnANoteBetweenTheLimitsScoresAndShowsItAndPoundsTheMochi()
    {
        StartStage();
        // x = -3 lies on the Key and between both limits.
        NoteAt(-3);
        Press(KeyCode.Z);
        Frame();
        Assert.Equal("SCORE: 300", Find<ScoreManager>().GetComponent<Text>().text);
        Assert.Equal(1, Find<ComboManager>().currentCombo);
        Assert.NotNull(GameObject.Find("GoodExplosion(Clone)"));
        var animations = Find<AnimationManager>();
        // The triggers read in order as Seiran's Hammer, the mochi's Smash and Reisen's Slap. The
        // Slap event leaves the arm inactive.
        Assert.Equal("Hammer Smash Slap", string.Join(" ", animations.seiranAnim.triggers.Concat(animations.mochiAnim.triggers).Concat(animations.reisenAnim.triggers)));
        Assert.All(Find<AudioManager>().sounds, sound => Assert.True(sound.source.isPlaying));
        Assert.False(Find<ReisenStuff>().arm.activeSelf);
        Assert.Null(Find<NoteController>());
    }

    [Fact]
    public void NotesOutsideTheLimitsOrMissedBreakTheCombo()
    {
        StartStage();
        var combo = Find<ComboManager>();
        var score = Find<ScoreManager>();
        // x = 3 is 6 away from the Key, outside its zone, so Z scores nothing. This note stays in
        // play until it is moved past the left side below.
        var far = NoteAt(3);
        Press(KeyCode.Z);
        Assert.Equal(0, score.score);
        combo.currentCombo = 5;
        // At -4 the note still overlaps the Key but lies beyond LeftLimit at -3.3, so it scores
        // 100 and resets the combo.
        NoteAt(-4);
        Press(KeyCode.Z);
        Assert.Equal((100, 0), (score.score, combo.currentCombo));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        combo.currentCombo = 5;
        // Moved to -6.5 and never pressed, the note counts as missed: the combo drops to 0 and no
        // note remains.
        far.transform.position = new Vector3(-6.5f, 0, 0);
        Frame();
        Assert.Equal(0, combo.currentCombo);
        Assert.Null(Find<NoteController>());
    }

    [Fact]
    public void KeyZoneDetectsArrowsOnlyWhileTheyOverlap()
    {
        StartStage();
        var key = Find<DDRButtonScript>();
        // A collider on an object with neither a NoteController nor the Arrow tag does not set
        // keyDetected.
        new GameObject("Other").AddComponent<Collider2D>().transform.position = key.transform.position;
        Frame();
        Assert.False(key.keyDetected);
        var note = NoteAt(-3);
        Assert.True(key.keyDetected);
        note.transform.position = new Vector3(3, 0, 0);
        Frame();
        Assert.False(key.keyDetected);
    }

    [Fact]
    public void BunnyJumpsFromAComboOfTen()
    {
        StartStage();
        var jump = Find<BunnyController>().GetComponent<Animator>().bools;
        // A combo of 10 sets Jump, and a combo of 9 clears it.
        Find<ComboManager>().currentCombo = 10;
        Frame();
        Assert.True(jump["Jump"]);
        Find<ComboManager>().currentCombo = 9;
        Frame();
        Assert.False(jump["Jump"]);
    }

    [Fact]
    public void AudioManagerGivesEachSoundASourceAndPlaysItAtAVariedPitch()
    {
        Load("DDR");
        var audio = Find<AudioManager>();
        Assert.All(audio.sounds, sound => Assert.Equal((sound.clip, sound.volume, sound.loop), (sound.source.clip, sound.source.volume, sound.source.loop)));
        audio.Play("Slap");
        var slap = audio.sounds[1].source;
        Assert.True(slap.isPlaying);
        // The base pitch is 1, so a pitch inside 0.85 to 1.15 that is not 1 shows it was varied;
        // the stub's fixed seed makes this repeatable.
        Assert.InRange(slap.pitch, 0.85f, 1.15f);
        Assert.NotEqual(1, slap.pitch);
    }

    [Fact]
    public void SpaceOnTheEndingScreenLoadsTheMainMenu()
    {
        Load("GoodEnd");
        Press(KeyCode.Space);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void ArrowKeysMoveThePlayerSlowerWhileFocused()
    {
        StartStage();
        var player = Find<PlayerController>();
        var body = player.GetComponent<Rigidbody2D>();
        Input.held.UnionWith(new[] { KeyCode.RightArrow, KeyCode.UpArrow });
        Frame();
        // Right and Up together give 5 on both axes, with no scaling of the diagonal; adding
        // LeftShift gives 2.
        Assert.Equal((player.normalSpeed, player.normalSpeed), (body.velocity.x, body.velocity.y));
        Input.held.Add(KeyCode.LeftShift);
        Frame();
        Assert.Equal(player.focusSpeed, body.velocity.x);
    }
}
