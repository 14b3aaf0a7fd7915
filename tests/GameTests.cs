/*
 * Drives a freshly loaded scene with slot taps, the start button and simulated time, then checks
 * players, slot buttons, the events heard by scene.log and the sounds printed to the console.
 * xUnit builds a new GameTests for every test, so each test reseeds the generator and loads its
 * own scene. StartRound and Round bring a game to a running state, Hit calls a player's collision
 * logic directly with chosen parts, and Sounds captures console output. The log is compared in
 * order, so helpers that clear it or tests that skip entries decide which events a test sees.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs through the example's scene, then the rules they rest on.
/// </summary>
public class GameTests
{
    readonly Scene scene;

    public GameTests()
    {
        // With this seed player 0 begins as a chicken and player 1 as an egg.
        Random.InitState(2);
        // Loaded after seeding, so every random draw from loading onwards follows seed 2.
        scene = Scene.Load();
    }

    PlayerInput Player(int number)
    {
        // Single throws unless exactly one player has that number, so this works only while a
        // round has players; a test that looks after a round ends keeps the reference first.
        return scene.game.players.Single(p => p.playerInput.playerNumber == number).playerInput;
    }

    /// <summary>
    /// Taps slots 0 to players - 1, so the players are numbered from 0, then waits 6 s: the
    /// countdown test shows the round not running after 5 s and running after 6.
    /// </summary>
    void StartRound(int players)
    {
        for (int i = 0; i < players; i++)
        {
            scene.Tap(i);
        }
        scene.startButton.onClick.Invoke();
        scene.Wait(6);
    }

    /// <summary>
    /// Players 0 and 1: the chicken pecks the egg on its second dash, as in the README's session.
    /// </summary>
    void PeckPlayerOne()
    {
        StartRound(2);
        for (int i = 0; i < 2; i++)
        {
            scene.Tap(0);
            scene.Wait(0.6f);
        }
    }

    [Fact]
    public void StartWakesTheListedObjectsWithEventsAndSettings()
    {
        Assert.Equal(60, Application.targetFrameRate);
        Assert.All(scene.starter.wakeusup, woken => Assert.True(woken.activeSelf));
        Assert.NotNull(StaticSettings.SkinSettings.GetAudioClip("kill"));
        // The list holds only this trigger, so the log hears events sent through EventManager and
        // nothing before them.
        Events.EventManager.Trigger("CleanGame");
        Assert.Equal(new[] { "CleanGame" }, scene.log.heard);
    }

    [Fact]
    public void ATapJoinsAFreeSlotAndFreesATakenOne()
    {
        var slot = scene.slots.buttons[2];
        // A tap on a slot's number toggles it: joined takes the skin colour and hides the join
        // image, and a second tap restores white and shows it again.
        scene.Tap(2);
        Assert.Equal(new[] { 2 }, scene.slots.joined);
        Assert.Equal(StaticSettings.SkinSettings.GetColor(2), slot.buttonImage.color);
        Assert.False(slot.joinImage.enabled);

        scene.Tap(2);
        Assert.Empty(scene.slots.joined);
        Assert.Equal(new Color(1, 1, 1, 1), slot.buttonImage.color);
        Assert.True(slot.joinImage.enabled);
    }

    [Fact]
    public void StartMakesOnePlayerPerJoinedSlotAtItsPlace()
    {
        scene.Tap(0);
        scene.Tap(2);
        scene.startButton.onClick.Invoke();
        // 0.7 s is long enough for InitGame but not for FadeOver, which is heard by 1.2 s.
        scene.Wait(0.7f);

        Assert.Equal(new[] { "InitGame" }, scene.log.heard);
        // Only joined slots become players, in slot order, and the unjoined buttons 1 and 3 are
        // hidden.
        Assert.Equal(new[] { 0, 2 }, scene.game.players.Select(p => p.playerInput.playerNumber));
        Assert.Equal(StaticSettings.SkinSettings.GetPosition(2), Scene.Where(Player(2)));
        Assert.False(scene.slots.buttons[1].gameObject.activeSelf);
        Assert.False(scene.slots.buttons[3].gameObject.activeSelf);
        Assert.Equal(StaticSettings.SkinSettings.GetColor(2), scene.slots.buttons[2].buttonImage.color);

        scene.Wait(0.5f);
        Assert.Equal(new[] { "InitGame", "FadeOver" }, scene.log.heard);
    }

    [Fact]
    public void TheCountDownSetsTheRoundRunning()
    {
        scene.Tap(0);
        scene.Tap(1);
        scene.startButton.onClick.Invoke();
        scene.Wait(5);
        Assert.False(scene.game.IsRunning);

        scene.Wait(1);
        Assert.Equal(new[] { "InitGame", "FadeOver", "OnCountDownZero" }, scene.log.heard);
        Assert.True(scene.game.IsRunning);
    }

    [Fact]
    public void ATapRunsTheEggAndDashesTheChickenForward()
    {
        StartRound(2);
        var chicken = Scene.Where(Player(0));
        var egg = Scene.Where(Player(1));
        var foot = Player(0).GetComponentInChildren<DashWingFlap>().foot1;
        scene.Tap(0);
        scene.Tap(1);
        Assert.True(Player(1).goForth);

        // Only sounds played during these 0.2 s are captured.
        Assert.Contains("sound egg_steps", Sounds(() => scene.Wait(0.2f)));
        Assert.True(Player(0).IsAggressive() && Player(1).IsAggressive());
        Assert.NotEqual(0, foot.localEulerAngles.z);
        scene.Wait(1);
        Assert.False(Player(0).IsAggressive() || Player(1).IsAggressive());
        // Precision 1 compares to one decimal place: after 1.2 s the chicken is about 2 units
        // higher and the egg about 1.5 lower.
        Assert.Equal(chicken.y + 2, Scene.Where(Player(0)).y, 1);
        Assert.Equal(egg.y - 1.5f, Scene.Where(Player(1)).y, 1);
    }

    [Fact]
    public void TheTimerHatchesTheEggAndTheChickenLaysOneAndFliesOff()
    {
        StartRound(2);
        var egg = Player(1).transform.GetChild(0);
        // Steps one frame at a time so the checks run right after the swap, when the old egg has
        // just been detached.
        while (!Player(1).isChicken)
        {
            Engine.Step();
        }
        Assert.Null(egg.parent);
        Assert.NotNull(egg.GetComponent<EggCracker>());
        scene.Wait(1.1f);
        // The detached shell stays put, and 1.1 s later the player is expected at its spot.
        Assert.Equal(egg.position, Scene.Where(Player(1)));

        var chicken = Player(1).transform.GetChild(0);
        while (Player(1).isChicken)
        {
            Engine.Step();
        }
        Assert.Null(chicken.parent);
        Assert.NotNull(chicken.GetComponent<ChickenFlyer>());
        scene.Wait(3);
        Assert.True(chicken.GetChild(1).position.magnitude > 4);
        scene.Wait(1.1f);
        // Compared with == so the engine's Object equality decides; the flyer is expected gone 4.1
        // s after the swap.
        Assert.True(chicken == null);
    }

    /// <summary>
    /// What the speaker says meanwhile.
    /// </summary>
    static string Sounds(System.Action action)
    {
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        action();
        System.Console.SetOut(console);
        // Only lines starting with sound are kept and joined without separators, so a single clip
        // gives just its line, such as "sound kill at volume 0.50", which Equal and EndsWith can
        // match.
        return string.Concat(output.ToString().Split('\n').Where(line => line.StartsWith("sound")));
    }

    [Fact]
    public void APeckDamagesTheOtherPlayerOnceAndItDies()
    {
        // EndsWith, since the dashes' own sounds come first and the kill at full volume last.
        Assert.EndsWith("sound kill at volume 1.00", Sounds(PeckPlayerOne));
        // Skip(3) passes InitGame, FadeOver and OnCountDownZero, so exactly one damage to player 1
        // follows.
        Assert.Equal(new[] { "OnPlayerDamage 1" }, scene.log.heard.Skip(3));
        Assert.False(Player(1).playerLogic.StillAlive);
        Assert.True(Player(0).playerLogic.StillAlive);
    }

    [Fact]
    public void TheLastOneStandingEndsTheRoundAndTheSlotsJoinAgain()
    {
        PeckPlayerOne();
        // Taken before the wait, because Player throws once the round has emptied the player list.
        var player = Player(0);
        scene.Wait(2);

        // Skip(4) also passes the damage; within 2 s the round ends with CleanGame then FadeOver.
        Assert.Equal(new[] { "CleanGame", "FadeOver" }, scene.log.heard.Skip(4));
        Assert.Empty(scene.game.players);
        Assert.True(player == null);
        Assert.Empty(scene.slots.joined);
        Assert.All(scene.slots.buttons, slot => Assert.True(slot.gameObject.activeSelf && slot.joinImage.enabled));
        scene.Tap(3);
        Assert.Equal(new[] { 3 }, scene.slots.joined);
    }

    [Fact]
    public void PlayAudioPlaysANamedClipAndIgnoresAnUnknownName()
    {
        Assert.Equal("sound kill at volume 0.50", Sounds(() =>
        {
            AudioPlayer.PlayAudio("kill", 0.5f);
            // An unknown name plays nothing and does not throw, so only the first call's line
            // appears.
            AudioPlayer.PlayAudio("no such clip");
        }));
    }

    /// <summary>
    /// Starts a round of players in the given forms, with the swap timers off and the spawn
    /// protection over.
    /// </summary>
    void Round(params bool[] chickens)
    {
        StartRound(chickens.Length);
        for (int i = 0; i < chickens.Length; i++)
        {
            // Disabled before the swaps so no timer changes a player's form during the tests.
            Player(i).GetComponent<ChickenEggSwapperTimer>().enabled = false;
            if (chickens[i] && !Player(i).isChicken)
            {
                Player(i).SwapToChicken();
            }
            if (!chickens[i] && Player(i).isChicken)
            {
                Player(i).SwapToEgg();
            }
        }
        // The swaps just made start spawn protection, so 2.1 s are waited out, then the log is
        // cleared for the test's own events.
        scene.Wait(2.1f);
        scene.log.heard.Clear();
    }

    string[] Hit(int number, GameObject part, GameObject otherPart)
    {
        // Cleared first so only the events of this one hit are returned; calling Collision
        // directly leaves physics and positions out.
        scene.log.heard.Clear();
        Player(number).GetComponentInChildren<GenericLogic>().Collision(part.GetComponent<CollisionDetector>(), otherPart.GetComponent<CollisionDetector>());
        return scene.log.heard.ToArray();
    }

    void Dash(int number)
    {
        scene.Tap(number);
        // One frame after the tap puts the dash or run in place before the next Hit.
        Engine.Step();
    }

    [Fact]
    public void AChickenDamagesWithItsHeadOnAnEggOrAnAssWhileDashingAndNeverAnInvincibleOne()
    {
        // Player 0 is a chicken, player 1 an egg and player 2 a chicken.
        Round(true, false, true);
        var chicken = Player(0).GetComponentInChildren<ChickenLogic>();
        var egg = Player(1).GetComponentInChildren<EggLogic>().eggColliderObject;
        var other = Player(2).GetComponentInChildren<ChickenLogic>();

        Assert.Empty(Hit(0, chicken.head, egg));
        Dash(0);
        Assert.Empty(Hit(0, chicken.body, egg));
        Assert.Empty(Hit(0, chicken.head, other.head));
        Assert.Equal(new[] { "OnPlayerDamage 1" }, Hit(0, chicken.head, egg));
        Assert.Equal(new[] { "OnPlayerDamage 2" }, Hit(0, chicken.head, other.ass));

        Player(2).SwapToEgg();
        // The fresh swap makes player 2 invincible, so its egg takes no damage.
        Assert.Empty(Hit(0, chicken.head, Player(2).GetComponentInChildren<EggLogic>().eggColliderObject));
    }

    [Fact]
    public void AnEggDamagesAnAssOrBothEggsWhileRunningAndNeverAnInvincibleOne()
    {
        Round(false, false, true);
        var egg = Player(0).GetComponentInChildren<EggLogic>().eggColliderObject;
        var other = Player(1).GetComponentInChildren<EggLogic>().eggColliderObject;
        var chicken = Player(2).GetComponentInChildren<ChickenLogic>();

        Assert.Empty(Hit(0, egg, chicken.ass));
        Dash(0);
        Assert.Empty(Hit(0, egg, chicken.head));
        Assert.Equal(new[] { "OnPlayerDamage 2" }, Hit(0, egg, chicken.ass));
        // Egg on egg while running damages the other egg first, then the runner.
        Assert.Equal(new[] { "OnPlayerDamage 1", "OnPlayerDamage 0" }, Hit(0, egg, other));

        // Player 1 swaps twice to be an egg again, just swapped and so protected, and the hit must
        // do nothing.
        Player(1).playerLogic.health = Player(0).playerLogic.health = 1;
        Player(1).SwapToChicken();
        Player(1).SwapToEgg();
        Assert.Empty(Hit(0, egg, Player(1).GetComponentInChildren<EggLogic>().eggColliderObject));
    }

    [Fact]
    public void ATapIsIgnoredBeforeTheRoundRunsForTheDeadAndInSpawnProtection()
    {
        scene.Tap(0);
        scene.Tap(1);
        scene.startButton.onClick.Invoke();
        // At 3 s the countdown is still running.
        scene.Wait(3);
        scene.Tap(0);
        Assert.False(Player(0).goForth);

        scene.Wait(3);
        // Health 0 counts as dead.
        Player(0).playerLogic.health = 0;
        scene.Tap(0);
        Assert.False(Player(0).goForth);

        // The swap starts spawn protection, so this tap is ignored.
        Player(1).SwapToChicken();
        scene.Tap(1);
        Assert.False(Player(1).goForth);
    }

    [Fact]
    public void ARoundDoesNotStartWithFewerThanTwoJoined()
    {
        scene.Tap(0);
        scene.Tap(1);
        // The second tap frees slot 1, leaving only slot 0 joined.
        scene.Tap(1);
        scene.startButton.onClick.Invoke();
        scene.Wait(1);
        Assert.Empty(scene.log.heard);
        Assert.Empty(scene.game.players);
    }
}
