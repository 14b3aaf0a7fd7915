using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Events;

/// <summary>
/// The engine's part of the game: builds in code the scene and prefabs that Unity would load, wakes
/// them as a scene load does, and runs the frames.
/// </summary>
public class Scene
{
    public ApplicationStarter starter;
    public TouchScreenButtons slots;
    public GameLogic game;
    public Button startButton;
    public EventLog log = new EventLog();

    /// <summary>
    /// Clears the last scene, builds this one inactive, wakes it and runs its first frame, whose
    /// Starts set the buttons up.
    /// </summary>
    public static Scene Load()
    {
        Engine.Clear();
        // The project's 2D physics settings: a player's parts don't touch, and a chicken that flies
        // off touches nothing.
        for (int layer = 0; layer < 32; layer++)
        {
            Physics2D.IgnoreLayerCollision(30, layer);
        }
        for (int player = 0; player < 4; player++)
        {
            int layer = LayerMask.NameToLayer("Player1") + player;
            Physics2D.IgnoreLayerCollision(layer, layer);
        }

        var scene = new Scene();
        var starter = Make("ApplicationStarter");
        scene.starter = starter.AddComponent<ApplicationStarter>();

        var audio = Make("Audio");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioPlayer>();

        var fade = Make("Fade");
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        fade.AddComponent<FadeToBlack>();

        var countDown = Make("CountDown");
        var count = countDown.AddComponent<StartCountDown>();
        count.targetImag = countDown.AddComponent<Image>();
        count.readySprite = new Sprite { name = "ready" };
        count.startSprite = new Sprite { name = "start" };
        count.scaleCurve = Curve(0, 0.5f, 0.3f, 1.2f, 1, 1);
        count.fadeCurve = Curve(0, 1, 0.7f, 1, 1, 0);

        var buttons = Make("TouchScreenButtons");
        scene.slots = buttons.AddComponent<TouchScreenButtons>();
        scene.slots.buttons = new PlayerButton[4];
        for (int i = 0; i < 4; i++)
        {
            var slot = Make("Slot" + i, buttons.transform);
            slot.AddComponent<Button>();
            slot.AddComponent<Image>();
            Make("Join", slot.transform).AddComponent<Image>();
            scene.slots.buttons[i] = slot.AddComponent<PlayerButton>();
        }

        var game = Make("Game");
        scene.game = game.AddComponent<GameLogic>();
        scene.game.touchScreenButtons = scene.slots;
        scene.game.playerPrefab = PlayerPrefab();
        scene.startButton = game.AddComponent<Button>();
        scene.startButton.onClick.AddListener(scene.game.StartGame);

        scene.starter.wakeusup.AddRange(new[] { audio, fade, countDown, buttons, game });
        starter.SetActive(true);
        EventManager.Initialize(scene.log);
        Engine.Step();
        return scene;
    }

    /// <summary>
    /// Taps a slot's button; false when there is no such slot or it is hidden.
    /// </summary>
    public bool Tap(int slot)
    {
        if (slot < 0 || slot >= slots.buttons.Length || !slots.buttons[slot].gameObject.activeSelf)
        {
            return false;
        }
        slots.buttons[slot].button.onClick.Invoke();
        return true;
    }

    public void Wait(float seconds)
    {
        for (int frame = (int)Math.Round(seconds * Application.targetFrameRate); frame > 0; frame--)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// Where the player's egg or chicken is: the egg, or the chicken's body.
    /// </summary>
    public static Vector3 Where(PlayerInput player)
    {
        return player.isChicken ? player.GetComponentInChildren<ChickenLogic>().body.transform.position : player.transform.GetChild(0).position;
    }

    static GameObject PlayerPrefab()
    {
        var player = Make("Player");
        var input = player.AddComponent<PlayerInput>();
        player.AddComponent<PlayerLogic>();
        player.AddComponent<ChickenEggSwapperTimer>();
        input.eggPrefab = EggPrefab();
        input.chickenPrefab = ChickenPrefab();
        return player;
    }

    static GameObject EggPrefab()
    {
        var egg = Make("Egg");
        egg.AddComponent<Rigidbody2D>();
        egg.AddComponent<ConstantForce2D>();
        egg.AddComponent<CircleCollider2D>().radius = 0.4f;
        var logic = egg.AddComponent<EggLogic>();
        logic.eggColliderObject = egg;
        logic.crackPicture = Make("Crack", egg.transform);
        logic.crackPicture.SetActive(false);
        egg.AddComponent<EggControl>();
        egg.AddComponent<ExplodeOnDeath>();

        var graphics = Make("Graphics", egg.transform);
        graphics.AddComponent<SpriteRenderer>();
        graphics.AddComponent<HaloCreator>().face = new Sprite { name = "face" };
        var walk = graphics.AddComponent<WalkAnimation>();
        walk.foot1 = Make("Foot1", graphics.transform, -0.2f, -0.35f).transform;
        walk.foot2 = Make("Foot2", graphics.transform, 0.2f, -0.35f).transform;
        walk.hatchEffect1 = Make("HatchEffect1", walk.foot1);
        walk.hatchEffect1.SetActive(false);
        walk.hatchEffect2 = Make("HatchEffect2", walk.foot2);
        walk.hatchEffect2.SetActive(false);
        walk.feetSpawnCurve = Curve(0, 0, 0.8f, 1.2f, 1, 1);
        return egg;
    }

    static GameObject ChickenPrefab()
    {
        var chicken = Make("Chicken");
        var logic = chicken.AddComponent<ChickenLogic>();
        chicken.AddComponent<ChickenControl>();
        chicken.AddComponent<FollowHead>();
        chicken.AddComponent<ExplodeOnDeath>();
        logic.head = Part(chicken, "Head", 0.5f);
        logic.head.AddComponent<ConstantForce2D>();
        logic.head.AddComponent<HaloCreator>().face = new Sprite { name = "face" };
        logic.body = Part(chicken, "Body", 0);
        logic.body.AddComponent<ConstantForce2D>();
        logic.body.AddComponent<SpringJoint2D>();
        logic.ass = Part(chicken, "Ass", -0.5f);

        logic.bodyGraphics = Make("BodyGraphics", logic.body.transform).transform;
        logic.leftWing = Make("LeftWing", logic.body.transform, -0.3f, 0).transform;
        logic.rightWing = Make("RightWing", logic.body.transform, 0.3f, 0).transform;
        var flap = logic.body.AddComponent<DashWingFlap>();
        flap.foot1 = Make("Foot1", logic.body.transform, -0.15f, -0.3f).transform;
        flap.foot2 = Make("Foot2", logic.body.transform, 0.15f, -0.3f).transform;
        flap.foot1MinRot = flap.foot2MinRot = -30;
        flap.foot1MaxRot = flap.foot2MaxRot = 30;
        flap.footScale = Curve(0, 0, 0.5f, 1, 1, 0);
        flap.footSwing = Curve(0, 0, 0.5f, 1, 1, 0);
        return chicken;
    }

    static GameObject Part(GameObject chicken, string name, float y)
    {
        var part = Make(name, chicken.transform, 0, y);
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<CircleCollider2D>().radius = 0.25f;
        return part;
    }

    /// <summary>
    /// A root is made inactive, so that its fields are set before Awake. A prefab stays so: an
    /// asset that gets no messages, while its copies are active.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        if (parent == null)
        {
            made.SetActive(false);
        }
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Pairs of time and value.
    /// </summary>
    static AnimationCurve Curve(params float[] timesAndValues)
    {
        var keys = new Keyframe[timesAndValues.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }
}

/// <summary>
/// Prints the round's events with the game time as they happen, and keeps them.
/// </summary>
public class EventLog
{
    public List<string> heard = new List<string>();

    [Listen("InitGame")]
    public void InitGame(object[] parameters) { Hear("InitGame"); }

    [Listen("FadeOver")]
    public void FadeOver(object[] parameters) { Hear("FadeOver"); }

    [Listen("OnCountDownZero")]
    public void OnCountDownZero(object[] parameters) { Hear("OnCountDownZero"); }

    [Listen("OnPlayerDamage")]
    public void OnPlayerDamage(object[] parameters) { Hear("OnPlayerDamage " + parameters[0]); }

    [Listen("CleanGame")]
    public void CleanGame(object[] parameters) { Hear("CleanGame"); }

    void Hear(string name)
    {
        heard.Add(name);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.00} {1}", Time.time, name));
    }
}
