/*
 * Drives small HUD and gameplay components through the simulated engine and checks their visible
 * results: active states, raised events, materials, colours, spawned clones and PlayerPrefs
 * values. The constructor resets the engine, so each test builds every object it needs. Each test
 * then advances time with Engine.Step or Engine.Run before asserting. Tests that load a scene call
 * Engine.Start first, and several end with the shared NoErrors check.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class HudJobsTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for every test, so this reset runs before each test
    /// and every test starts from the engine's reset state.
    /// </summary>
    public HudJobsTests()
    {
        Engine.Reset();
    }

    // A player body that the physics step sees overlapping the triggers at the origin.
    static GameObject PlayerBody(string tag)
    {
        var go = new GameObject("Player");
        go.tag = tag;
        // Unity reports trigger contacts only when one of the two colliders has a Rigidbody, and
        // the trigger zones built in these tests have none, so this body supplies it; kinematic
        // keeps gravity from moving it off the triggers at the origin.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<BoxCollider>();
        return go;
    }

    [Fact]
    public void DelegateDispatcherRaisesItsEventWhenCalledByName()
    {
        int raised = 0;
        var dispatcher = new GameObject("Dispatcher").AddComponent<DelegateDispatcher>();
        dispatcher.eventToDispatch = new UnityEvent();
        dispatcher.eventToDispatch.AddListener(() => raised++);

        // SendMessage finds the method by its string name, so this also pins the name
        // dispatchEvent; after a rename the count would stay at 0.
        dispatcher.gameObject.SendMessage("dispatchEvent");

        Assert.Equal(1, raised);
    }

    /// <summary>
    /// In Level1SniperDefence both stick parts are expected hidden, and in Level1 they are left as
    /// they are, while the area stops taking raycasts in both scenes.
    /// </summary>
    [Theory]
    [InlineData("Level1SniperDefence", false)]
    [InlineData("Level1", true)]
    public void HideJoystickHidesTheStickOnlyInSniperLevelsAndRestoresItWhenDisabled(string scene, bool shown)
    {
        Engine.Start();
        SceneManager.LoadScene(scene);
        var top = new GameObject("joystick_top_a");
        var bottom = Inactive("joystick_bottom");
        Image area = new GameObject("joystick_area").AddComponent<Image>();
        TimeManager times = new GameObject("TimeManager").AddComponent<TimeManager>();
        var hide = new GameObject("HideJoystick").AddComponent<HideJoystick>();
        // The flag is set before the first step, so the component already sees it when its
        // start-up code runs.
        Set(hide, "hideJoystick", true);
        Engine.Step();

        Assert.Equal(shown, top.activeSelf);
        Assert.Equal(shown, bottom.activeSelf);
        Assert.False(area.raycastTarget);
        // Turning the top part back on and stepping again checks that the hiding is applied again
        // on later frames in the sniper level, not only once.
        top.SetActive(true);
        Engine.Step();
        Assert.Equal(shown, top.activeSelf);

        // The restore is checked straight after disabling, with no step between, so it has to
        // happen in the disable callback itself.
        hide.enabled = false;
        Assert.True(top.activeSelf && bottom.activeSelf && area.raycastTarget);
        // No time-to-beat is set on this TimeManager, so the first entry reading 4 minutes 40
        // seconds comes from the components after these steps.
        Assert.Equal(new[] { 4, 40 }, new[] { times.m_MinutesToBeat[0], times.m_SecondsToBeat[0] });
        NoErrors();
    }

    /// <summary>
    /// No joystick_bottom object exists here, yet the top part must still be hidden, then shown
    /// again on disable, and the run must pass NoErrors.
    /// </summary>
    [Fact]
    public void HideJoystickSkipsAStickPartThatTheSceneLacks()
    {
        Engine.Start();
        SceneManager.LoadScene("Level1SniperDefence");
        var top = new GameObject("joystick_top_a");
        new GameObject("joystick_area").AddComponent<Image>();
        TimeManager times = new GameObject("TimeManager").AddComponent<TimeManager>();
        var hide = new GameObject("HideJoystick").AddComponent<HideJoystick>();
        Set(hide, "hideJoystick", true);
        Engine.Step();
        Assert.False(top.activeSelf);

        hide.enabled = false;
        Assert.True(top.activeSelf);
        Assert.Equal(4, times.m_MinutesToBeat[0]);
        NoErrors();
    }

    /// <summary>
    /// The zone only acts for the tag Player, so the Enemy-tagged body overlaps the same trigger
    /// and raises nothing.
    /// </summary>
    [Theory]
    [InlineData("Player", 1)]
    [InlineData("Enemy", 0)]
    public void OnTriggerEnterMessageActsOnlyForTheTargetTag(string tag, int expected)
    {
        int raised = 0;
        var zone = new GameObject("Zone");
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var message = zone.AddComponent<OnTriggerEnterMessage>();
        message.targetTag = "Player";
        message.action = new UnityEvent();
        message.action.AddListener(() => raised++);
        PlayerBody(tag);

        // Three frames give the physics step time to find the overlap, and the count must be 1,
        // not one per frame, because the body stays inside and enters only once.
        Engine.Run(3);

        Assert.Equal(expected, raised);
    }

    [Fact]
    public void PlayAudioPlaysOnEveryEnable()
    {
        // The object starts inactive, so the SetActive(true) below is a real enable and not a
        // start-up already done.
        var go = Inactive("Sound");
        AudioSource sound = go.AddComponent<AudioSource>();
        go.AddComponent<PlayAudio>();
        go.SetActive(true);
        Assert.True(sound.isPlaying);

        // Stopping the sound and then turning the object off and on must start playback again,
        // which ties playing to each enable and not only to the first.
        sound.Stop();
        go.SetActive(false);
        go.SetActive(true);
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void TextureManagerKeepsTheFirstInstanceAcrossScenes()
    {
        Engine.Start();
        var first = new GameObject("Textures").AddComponent<TextureManager>();
        var copy = new GameObject("Textures copy");
        copy.AddComponent<TextureManager>();

        SceneManager.LoadScene("Level1");
        Engine.Step();

        // A destroyed Unity object compares equal to null through Unity's overloaded ==, so the
        // checks use == rather than Assert.Null on the reference.
        Assert.True(copy == null);
        Assert.True(first != null);
        Assert.Same(first, TextureManager.Instance);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TutorialObjContainerSetsTheObjectsActiveState(bool enable)
    {
        var obj = new GameObject("Hint");
        // The object starts in the opposite state, so the assertion can only pass if Toggle sets
        // the state.
        obj.SetActive(!enable);

        new TutorialObjContainer { Obj = obj, bEnable = enable }.Toggle();

        Assert.Equal(enable, obj.activeSelf);
    }

    [Fact]
    public void UIZoomButtonTogglesThePlayersZoom()
    {
        var player = new GameObject("Player");
        FPSPlayer fps = player.AddComponent<FPSPlayer>();
        player.AddComponent<InputControl>();
        var zoom = new GameObject("ZoomButton").AddComponent<UIZoomButton>();
        zoom.ZoomButton = zoom.gameObject.AddComponent<Button>();
        // The step runs the button's start-up code before the click. Two clicks follow to show
        // that the zoom flips each time rather than being set once.
        Engine.Step();

        zoom.ZoomButton.onClick.Invoke();
        Assert.True(fps.zoomed);
        zoom.ZoomButton.onClick.Invoke();
        Assert.False(fps.zoomed);
    }

    [Fact]
    public void CanvasesDeactivatorHidesTheGogglesAndCrouchButton()
    {
        UIManager ui = Ui();
        ui.nightVisionGoggles = Child(ui.gameObject, "NightVision");
        ui.crouchButton = Child(ui.gameObject, "Crouch");
        new GameObject("Deactivator").AddComponent<canvasesDeactivator>();

        // One step must be enough for the deactivator to turn off both objects the UIManager
        // refers to.
        Engine.Step();

        Assert.False(ui.nightVisionGoggles.activeSelf);
        Assert.False(ui.crouchButton.activeSelf);
    }

    [Fact]
    public void ChangeSpritePicksOneOfItsMaterialsEveryCheckTimer()
    {
        var go = new GameObject("Sign");
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        var start = new Material((Shader)null);
        renderer.sharedMaterial = start;
        var mats = new[] { new Material((Shader)null), new Material((Shader)null) };
        var change = go.AddComponent<changeSprite>();
        change.mats = mats;
        // The test treats 20 frames as short of this 0.5 second timer and 40 frames as past it, so
        // the first check sees the starting material and the second sees one from mats.
        change.checkTimer = 0.5f;

        Engine.Run(20);
        Assert.Same(start, renderer.sharedMaterial);

        Engine.Run(20);
        Assert.Contains(renderer.sharedMaterial, mats);
    }

    [Fact]
    public void DeactivateLensHidesTheLensWhileZoomed()
    {
        FPSPlayer player = new GameObject("Player").AddComponent<FPSPlayer>();
        var lens = new GameObject("Lens");
        lens.SetActive(false);
        new GameObject("Scope").AddComponent<deactivateLens>().Lens = lens;

        // The lens starts inactive but is shown after the first step because the player is not
        // zoomed, so the lens is set from the zoom flag each frame.
        Engine.Step();
        Assert.True(lens.activeSelf);

        player.zoomed = true;
        Engine.Step();
        Assert.False(lens.activeSelf);
    }

    [Fact]
    public void EnableNightVisionSwitchesTheScenesLightMaskAndButtons()
    {
        var stuff = new GameObject("NightVisionStuff").AddComponent<nightVisionLocateStuff>();
        stuff.directionalLight = Inactive("Directional Light");
        Light light = stuff.directionalLight.AddComponent<Light>();
        stuff.Mask = Inactive("Mask");
        var go = Inactive("NightVisionButtons");
        var night = go.AddComponent<enableNightVision>();
        night.buttonOn = Inactive("On");
        night.buttonOff = new GameObject("Off");
        // Activating the object must show On and hide Off before any step, so that setup happens
        // on enable.
        go.SetActive(true);
        Assert.True(night.buttonOn.activeSelf && !night.buttonOff.activeSelf);
        Engine.Step();

        night.EnableNightVision();
        Assert.True(night.nightVision);
        // The expected colours are written as Color32 bytes and cast to Color, because
        // RenderSettings.ambientLight and Light.color are Color values.
        Assert.Equal((Color)new Color32(0, 255, 46, 255), RenderSettings.ambientLight);
        Assert.Equal((Color)new Color32(43, 169, 96, 255), light.color);
        Assert.True(stuff.directionalLight.activeSelf && stuff.Mask.activeSelf && night.buttonOff.activeSelf);
        Assert.False(night.buttonOn.activeSelf);

        // Turning night vision off must set a different ambient colour, hide the light, the mask
        // and the Off button, and show On again.
        night.DisableNightVision();
        Assert.False(night.nightVision);
        Assert.Equal((Color)new Color32(15, 12, 15, 15), RenderSettings.ambientLight);
        Assert.False(stuff.directionalLight.activeSelf || stuff.Mask.activeSelf || night.buttonOff.activeSelf);
        Assert.True(night.buttonOn.activeSelf);
    }

    /// <summary>
    /// Each case sets a kill count and the text the streak should show for it: 2 kills show double
    /// kill!, 7 show godlike!, 9 show impossible!.
    /// </summary>
    [Theory]
    [InlineData(2, "double kill!")]
    [InlineData(7, "godlike!")]
    [InlineData(9, "impossible!")]
    public void KillstreakAnnouncesTheTierAtEachTickAndEndsWhenTheTimerRunsOut(int kills, string text)
    {
        UIManager ui = Ui();
        ui.killStreakText = Child(ui.gameObject, "KillStreak");
        ui.killStreakText.AddComponent<Text>();
        ui.killStreakText.SetActive(false);
        new GameObject("Player").AddComponent<FPSPlayer>();
        var streak = new GameObject("Killstreak").AddComponent<killstreak>();
        // With a 2 second timer the text is expected to be showing after the next 125 frames, and
        // the count is expected back at 0 after 120 frames more.
        streak.killTimer = 2;
        Engine.Step();

        // The count is raised to 1 and stepped before it jumps to the case value, so the streak
        // has started when the higher count is read.
        streak.enemiesKilled = 1;
        Engine.Step();
        streak.enemiesKilled = kills;
        Engine.Run(125);
        Assert.True(ui.killStreakText.activeSelf);
        Assert.Equal(text, ui.killStreakText.GetComponent<Text>().text);

        Engine.Run(120);
        Assert.Equal(0, streak.enemiesKilled);
        NoErrors();
    }

    [Fact]
    public void EachEnemyDeathCountsOnceIntoTheStreakAndThePlayersDeathEndsIt()
    {
        UIManager ui = Ui();
        ui.killStreakText = Child(ui.gameObject, "KillStreak");
        ui.killStreakText.AddComponent<Text>();
        ui.saveMe = Child(ui.gameObject, "SaveMe").AddComponent<SaveLifeScript>();
        FPSPlayer player = new GameObject("Player").AddComponent<FPSPlayer>();
        var streak = new GameObject("Killstreak").AddComponent<killstreak>();
        Stats enemy = new GameObject("Enemy").AddComponent<Stats>();
        enemy.maxHealth = 10f;
        Engine.Step();

        // The enemy has 10 health and each hit deals 20, so the second hit lands on an enemy
        // already dead and must not count a second kill.
        enemy.Damage(20f, Vector3.zero, Vector3.zero);
        enemy.Damage(20f, Vector3.zero, Vector3.zero);
        Engine.Step();
        Assert.Equal(1, streak.enemiesKilled);

        // Damage of 150 to the player must end the streak, setting the kill count back to 0 after
        // one step.
        player.ApplyDamage(150);
        Engine.Step();
        Assert.Equal(0, streak.enemiesKilled);
        NoErrors();
    }

    // A player may carry a second collider; the gold still pays once.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GoldPickupAddsItsValueToTheCurrencyAndGoes(bool twoColliders)
    {
        // Currency starts at 5 and the gold is worth 3, so a single payout gives 8; paying once
        // per collider would give 11 in the two-collider case.
        PlayerPrefs.SetInt("Currency", 5);
        var gold = new GameObject("Gold");
        gold.AddComponent<BoxCollider>().isTrigger = true;
        gold.AddComponent<AudioSource>();
        MeshRenderer renderer = gold.AddComponent<MeshRenderer>();
        var pickup = gold.AddComponent<_GoldPickup>();
        pickup.GoldSound = new AudioClip();
        pickup.GoldValue = 3;
        GameObject player = PlayerBody("Player");
        if (twoColliders)
        {
            player.AddComponent<CapsuleCollider>();
        }

        Engine.Run(3);

        Assert.Equal(8, PlayerPrefs.GetInt("Currency"));
        Assert.False(renderer.enabled);
        // Within three frames the gold's renderer is off and its object destroyed; Unity's ==
        // makes a destroyed object equal null.
        Assert.True(gold == null);
    }

    [Fact]
    public void UIParticleSpawnerSpawnsEachParticleOnTimeAndRemovesItLater()
    {
        var spawner = new GameObject("Spawner").AddComponent<_UIParticleSpawner>();
        spawner.particleList = new[] { new GameObject("Spark"), new GameObject("Smoke") };
        // Spark is due 0.1 s after the start and Smoke 0.5 s after, and each is to be removed 1 s
        // after it spawns.
        spawner.particleSpawnTime = new[] { 0.1f, 0.5f };
        spawner.particleDestroyTime = new[] { 1f, 1f };
        spawner.customPositions = new[] { new GameObject("A").transform, new GameObject("B").transform };
        spawner.customPositions[1].position = new Vector3(2f, 3f, 0f);

        Engine.Run(20);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));
        // Instantiate names a copy with the suffix (Clone), which is how the spawned particles are
        // found.
        Assert.Null(GameObject.Find("Smoke(Clone)"));

        Engine.Run(20);
        // Smoke uses the second custom position, so its clone must stand at (2, 3, 0).
        Assert.Equal(new Vector3(2f, 3f, 0f), GameObject.Find("Smoke(Clone)").transform.position);

        // After 75 frames in all, Spark, spawned earlier, is gone while Smoke remains, so each
        // removal time counts from that particle's own spawn.
        Engine.Run(35);
        Assert.Null(GameObject.Find("Spark(Clone)"));
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        NoErrors();
    }

    [Fact]
    public void ShurikenThreadFixPlaysTheChildSystemsOneFrameAfterEnable()
    {
        var root = Inactive("Effect");
        ParticleSystem child = Child(root, "Sparks").AddComponent<ParticleSystem>();
        ParticleSystem grandchild = Child(child.gameObject, "Embers").AddComponent<ParticleSystem>();
        root.AddComponent<CFX_ShurikenThreadFix>();
        root.SetActive(true);
        // Right after the enable the child system is not yet playing; the play happens one frame
        // later.
        Assert.False(child.isPlaying);

        Engine.Step();

        // The grandchild must play too, so the fix reaches systems below the direct children.
        Assert.True(child.isPlaying && grandchild.isPlaying);
    }

    [Fact]
    public void FormatWrapsTheMessageInTagsBeforeFillingInTheArguments()
    {
        // The colour is given as #FF0000 for Color.red, bold is added because the flag is true,
        // and {0} is filled with 3.
        Assert.Equal("<color=#FF0000><b>3 kills</b></color>", Format.Log("{0} kills", true, Color.red, 3));
        // Here the caller gives its own opening and closing tags, and the message between them is
        // filled with 1.
        Assert.Equal("<size=9>x=1</size>", Format.Log("<size=9>", "x={0}", "</size>", 1));
        // With bold off, no colour and no arguments, the message comes back unchanged.
        Assert.Equal("Saved", Format.Log("Saved", false));
    }

    [Fact]
    public void FloatGroupRangeGivesOneOfItsOwnValues()
    {
        var source = new[] { 1f, 2f, 3f };
        var group = new FloatGroupRange(source);
        // Changing the source array after construction must not change what Get or ToString give,
        // so the group keeps its own copy of the values.
        source[0] = 9f;

        for (int i = 0; i < 20; i++)
        {
            Assert.Contains(group.Get(), new[] { 1f, 2f, 3f });
        }
        Assert.Equal("FloatGroupRange with values: 1, 2, 3", group.ToString());
        // An empty group made with no arguments must equal one made from an empty array.
        Assert.True(new FloatGroupRange().Equals(new FloatGroupRange(new float[0])));
    }

    /// <summary>
    /// The second case passes the ends reversed, and values must still lie between 1 and 3.
    /// </summary>
    [Theory]
    [InlineData(1f, 3f)]
    [InlineData(3f, 1f)]
    public void FloatRangeGivesValuesBetweenItsEnds(float min, float max)
    {
        var range = new FloatRange(min, max);

        for (int i = 0; i < 20; i++)
        {
            float value = range.Get();
            Assert.InRange(value, 1f, 3f);
        }
    }

    [Fact]
    public void SpinLocalTurnsAboutItsOwnUpAxis()
    {
        var go = new GameObject("Pickup");
        // Turning 90 degrees about x makes the local up differ from world up, so a spin about
        // world up would move it.
        go.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Vector3 up = go.transform.up;
        go.AddComponent<SpinLocal>().speed = 90f;

        // A speed of 90 over these 60 frames is expected to give about a quarter turn.
        Engine.Run(60);

        Assert.True(Vector3.Distance(up, go.transform.up) < 0.01f);
        // The right axis starts along world x, so a quarter turn about local up leaves its x part
        // near 0.
        Assert.True(Mathf.Abs(go.transform.right.x) < 0.03f);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void WeaponImageSwapShowsColourWhenUnlockedElseGrey(bool unlocked, int set)
    {
        var swap = new GameObject("WeaponImage").AddComponent<WeaponImageSwap>();
        Image image = swap.gameObject.AddComponent<Image>();
        var sprites = new[] { new[] { new Sprite(), new Sprite() }, new[] { new Sprite(), new Sprite() } };
        swap.m_Grey = sprites[0];
        swap.m_Colour = sprites[1];
        swap.m_Index = 1;
        swap.m_WeaponUnlocked = unlocked;

        // m_Index 1 picks the second sprite, taken from m_Colour when the weapon is unlocked and
        // from m_Grey when it is not.
        swap.SetWeapon();

        Assert.Same(sprites[set][1], image.sprite);
    }
}
