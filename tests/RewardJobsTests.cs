/*
 * Drives the reward features through a scripted engine and checks what each one grants and
 * records. The suit upgrade tests build one level with `Suit`, which fills shared fields so that
 * assertions can read the player, walker, launcher, analytics and ad counter. Each boost is
 * expected to show one rewarded ad, log it to Unity Analytics and DeltaDNA, and swap its button
 * from the ad state to the earned state. The shop popup test wires a whole weapon upgrade screen
 * before pressing buttons with `Click`. The level weapon reward, C17 pickup and JSON array wrapper
 * tests check results directly.
 */
using System;
using System.Linq;
using System.Reflection;
using DeltaDNA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Rewards: the in-level suit upgrade panel (rewarded ads), the shop's free-cubes popup, the level's weapon
// reward sprite, the C17 weapon pickup and the JSON array wrapper.
public class RewardJobsTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the engine is reset before each one and no
    /// scene, currency or ad list carries over.
    /// </summary>
    public RewardJobsTests()
    {
        Engine.Reset();
    }

    // Scene setup -------------------------------------------------------------------------------------

    static void Click(UIButton button)
    {
        // A press only counts as a click when it has both halves, pointer down and then pointer
        // up.
        button.OnPointerDown(null);
        button.OnPointerUp(null);
    }

    // Suit upgrade panel ------------------------------------------------------------------------------

    UIManager ui;
    /// <summary>
    /// Only `Suit` fills these fields, so the suit tests must call it before reading any of them.
    /// </summary>
    FPSPlayer player;
    FPSRigidBodyWalker walker;
    LaunchController launcher;
    AnalyticsManager analytics;
    ABTest_AdCounter adCounter;

    // A level with the player, the launcher, the ad analytics and the panel, which opens when activated.
    SuitUpgrade Suit()
    {
        Engine.Start();
        SceneManager.LoadScene("Level1");
        // The SDK has to be started here, because ad events sent before it starts are not
        // recorded.
        DDNA.Instance.StartSDK("", "http://127.0.0.1:9/collect", "http://127.0.0.1:9/engage");
        ui = new GameObject("UIManager").AddComponent<UIManager>();
        GameObject body = new GameObject("Player");
        body.AddComponent<Rigidbody>().useGravity = false;
        player = body.AddComponent<FPSPlayer>();
        body.AddComponent<InputControl>();
        walker = body.AddComponent<FPSRigidBodyWalker>();
        launcher = new GameObject("Launcher").AddComponent<LaunchController>();
        analytics = new GameObject("Analytics").AddComponent<AnalyticsManager>();
        adCounter = new GameObject("ABTest").AddComponent<ABTest_AdCounter>();
        adCounter.gameObject.AddComponent<ABTest_Level1Measurements>();
        Engine.Step();
        // Events raised while the level starts up are cleared, so each test sees only the events
        // its boost produces.
        DDNA.Instance.events.Clear();

        // Each of the six buttons gets an "Ad" child and an "Earned" child; `Earned` reads these
        // same names.
        SuitUpgrade suit = Dormant<SuitUpgrade>("Suit upgrade canvas");
        suit.suitUpgradeCanvas = suit.gameObject;
        for (int i = 1; i <= 6; i++)
        {
            Set(suit, "button" + i + "Ad", Child("Ad " + i, suit.transform));
            Set(suit, "button" + i + "Earned", Child("Earned " + i, suit.transform));
        }
        // These values differ from the walker's starting 4 walk, 8 sprint and 3 jump, so the
        // theory below can tell which boost changed which speed.
        suit.newWalkSpeed = 6;
        suit.newSpeed = 12;
        suit.newJumpSpeed = 9;
        suit.newHealth = 50f;
        suit.healthToAdd = 30f;
        return suit;
    }

    /// <summary>
    /// A button counts as earned only when its earned child is shown and its ad child is hidden.
    /// </summary>
    static bool Earned(SuitUpgrade suit, int button)
    {
        return suit.transform.Find("Earned " + button).gameObject.activeSelf
            && !suit.transform.Find("Ad " + button).gameObject.activeSelf;
    }

    [Fact]
    public void SuitUpgrade_HealthBoostShowsARewardedAdCountsItAndHealsWhileTheGameIsPaused()
    {
        SuitUpgrade suit = Suit();
        player.hitPoints = 10f;
        // Opening the panel is expected to pause the game, with a time scale of 0, before any
        // boost is pressed.
        suit.gameObject.SetActive(true);
        Assert.Equal(0f, Time.timeScale);

        suit.HealthBoost();

        Assert.Equal(new[] { "Ad5Death" }, AdCentral.shownAds);
        // From 10 hit points the expected result is 80, which equals newHealth 50 plus healthToAdd
        // 30 as set in `Suit`.
        Assert.Equal(80f, player.hitPoints);
        Assert.True(Earned(suit, 1));
        // The health boost leaves the UI ad count at 0, while the other five boosts raise it to 1.
        Assert.Equal(0, ui.AdsCount);
        Assert.Equal(1, analytics.m_AmmoVideosWatchedTotal);
        Assert.Equal(1, PlayerPrefs.GetInt("AVWTotal"));
        Assert.Contains(UnityEngine.Analytics.Analytics.customEvents, e => e.Key == "AmmoVideoWatched" && (int)e.Value["Level"] == 1);
        Assert.Equal(1, adCounter.AdCount);
        GameEvent shown = DDNA.Instance.events.Single(e => e.Name == "ads_adShown");
        Assert.Equal("Level1", shown.parameters["ads_adSection"]);
        // The shown event carries the same subsection as the ammo video, even though this is a
        // suit panel.
        Assert.Equal("Free ammo button", shown.parameters["ads_adSubSection"]);
        Assert.Contains(DDNA.Instance.events, e => e.Name == "ads_level1AdsCounter");

        // Closing the panel is expected to restore a time scale of 1 and hide the panel.
        suit.Close();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(suit.gameObject.activeSelf);
    }

    // The other five buttons: one ad each, counted by the UI; only speed and jump change the walker.
    [Theory]
    [InlineData("SpeedBoost", 2, 6f, 12f, 3f)]
    [InlineData("JumpBoost", 3, 4f, 8f, 9f)]
    [InlineData("OtherBoost", 4, 4f, 8f, 3f)]
    [InlineData("AnotherBoost", 5, 4f, 8f, 3f)]
    [InlineData("DamageBoost", 6, 4f, 8f, 3f)]
    public void SuitUpgrade_EachBoostShowsOneAdAndSwapsItsButton(string boost, int button, float walk, float sprint, float jump)
    {
        SuitUpgrade suit = Suit();
        suit.gameObject.SetActive(true);

        // The boost is invoked by its public method name, so renaming a boost breaks this row of
        // the theory.
        typeof(SuitUpgrade).GetMethod(boost).Invoke(suit, null);

        Assert.Equal(new[] { "Ad5Death" }, AdCentral.shownAds);
        Assert.Equal(1, analytics.m_AmmoVideosWatchedTotal);
        Assert.Equal(1, adCounter.AdCount);
        Assert.Equal(1, ui.AdsCount);
        Assert.True(Earned(suit, button));
        // The expected row is walk, sprint, jump. For example, SpeedBoost gives 6 and 12 from
        // newWalkSpeed and newSpeed, and JumpBoost gives 9.
        Assert.Equal(new[] { walk, sprint, jump }, new[] { walker.walkSpeed, walker.sprintSpeed, walker.jumpSpeed });
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SuitUpgrade_APurchaseFlagGrantsTheBoostWithoutAnAdOrAdAnalytics(bool noAds, bool iapAmmo)
    {
        SuitUpgrade suit = Suit();
        // Each row sets exactly one purchase flag, and either flag alone is expected to skip the
        // ad.
        launcher.NoAds = noAds;
        launcher.IAPAmmo = iapAmmo;
        suit.gameObject.SetActive(true);

        suit.SpeedBoost();

        Assert.Empty(AdCentral.shownAds);
        Assert.Equal(0, analytics.m_AmmoVideosWatchedTotal);
        Assert.Equal(0, adCounter.AdCount);
        // With a flag set, nothing at all reaches DeltaDNA, not even the level ad counter event.
        Assert.Empty(DDNA.Instance.events);
        Assert.Equal(12f, walker.sprintSpeed);
        Assert.True(Earned(suit, 2));
        // The UI still counts the boost as an ad, even though no ad played.
        Assert.Equal(1, ui.AdsCount);
    }

    // Shop's free-cubes popup -------------------------------------------------------------------------

    [Fact]
    public void WeaponUpgradePopup_OpensForAShortBalanceAndGivesTheRewardedCubesOncePerWatch()
    {
        Weapon rifle = Dormant<Weapon>("Rifle prefab");
        WeaponStats stats = ScriptableObject.CreateInstance<WeaponStats>();
        Set(stats, "_id", WeaponID.AssaultRifle);
        // A cost of 50 is more than the zero balance after reset, so buying is expected to open
        // the free-cubes popup instead of unlocking.
        Set(stats, "cost", 50);
        Set(stats, "_weapon", rifle);
        Set(stats, "upgrade", new WeaponUpgrade[0]);
        UIWeapon uiWeapon = Dormant<UIWeapon>("Rifle");
        uiWeapon.id = WeaponID.AssaultRifle;
        uiWeapon.locked = uiWeapon.lockedIcon = Child("Lock", uiWeapon.transform).AddComponent<SpriteRenderer>();
        WeaponAttachmentManager attachments = new WeaponAttachmentManager();
        Set(attachments, "attachment", new WeaponAttachment[0]);
        Set(uiWeapon, "_stats", stats);
        Set(uiWeapon, "attachmentManager", attachments);
        WeaponWorldSpacePage page = Dormant<WeaponWorldSpacePage>("Page");
        Set(page, "weapons", new[] { uiWeapon });

        UIUpgradeSlotManager slotManager = Dormant<UIUpgradeSlotManager>("Slots");
        Set(slotManager, "slots", new UIUpgradeSlot[0]);
        Set(slotManager, "buyUpgradeButton", Child("Buy upgrade", slotManager.transform).AddComponent<UIButton>());

        UIWeaponUpgradeScreen screen = Dormant<UIWeaponUpgradeScreen>("Shop");
        UIButton buyWeapon = Child("Buy weapon", screen.transform).AddComponent<UIButton>();
        foreach (string text in new[] { "weaponName", "UICurrency", "UIWeaponCost" })
        {
            Set(screen, text, Child(text, screen.transform).AddComponent<Text>());
        }
        foreach (string button in new[] { "closeButton", "freeCubesButton", "plusButton", "magicButton" })
        {
            Set(screen, button, Child(button, screen.transform).AddComponent<UIButton>());
        }
        // One watch grants these 20 cubes, which is the balance the test expects afterwards.
        Set(screen, "rewardedCubes", 20);
        Set(screen, "buyWeaponButton", buyWeapon);
        Set(screen, "upgradeSlotManager", slotManager);
        Set(screen, "page", page);
        Set(screen, "toggleUpgrade", new UIUpgradeSlot[0]);
        Set(screen, "statsSlider", new[] { Child("Damage", screen.transform).AddComponent<Slider>(),
            Child("Fire rate", screen.transform).AddComponent<Slider>(), Child("Range", screen.transform).AddComponent<Slider>() });

        UIWeaponUpgradePopup popup = Dormant<UIWeaponUpgradePopup>("Free cubes popup");
        UIButton close = Child("Close", popup.transform).AddComponent<UIButton>();
        UIButton watch = Child("Watch videos", popup.transform).AddComponent<UIButton>();
        Animator currency = popup.gameObject.AddComponent<Animator>();
        Set(popup, "closeButton", close);
        Set(popup, "wacthVideosButton", watch);
        Set(popup, "currencyAnimator", currency);

        Finder finder = Dormant<Finder>("Finder");
        // The screen, page and popup are registered with the finder so that the components can
        // locate each other.
        Set(finder, "item", new System.Collections.Generic.List<UnityEngine.Object> { screen, page, popup });
        // The objects are activated only after all wiring is done, so their start-up code sees
        // every reference set.
        foreach (Component c in new Component[] { finder, uiWeapon, page, slotManager, screen })
        {
            c.gameObject.SetActive(true);
        }
        Engine.Step();

        Click(buyWeapon);
        Assert.True(popup.gameObject.activeSelf);
        Click(close);
        Assert.False(popup.gameObject.activeSelf);
        // The popup is reopened after closing to show that closing does not stop a later short
        // purchase from opening it again.
        Click(buyWeapon);

        Click(watch);

        Assert.Equal(new[] { "Ad5Death" }, AdCentral.shownAds);
        Assert.Contains(UnityEngine.Analytics.Analytics.customEvents, e => e.Key == "WeaponUpgradesFreeCubesPopUp");
        // A single watch adds exactly 20, so the balance shows the reward was granted once and not
        // twice.
        Assert.Equal(20, BlockCurrency.Balance);
        Assert.Equal("20", screen.transform.Find("UICurrency").GetComponent<Text>().text);
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(currency.GetBool("Play"));
        // 20 cubes is still below the cost of 50, so the rifle stays locked.
        Assert.False(Data.WeaponUnlocked(WeaponID.AssaultRifle));
    }

    // Level weapon reward -----------------------------------------------------------------------------

    [Theory]
    [InlineData(false, "Katana locked")]
    [InlineData(true, "Katana")]
    public void WeaponReward_ShowsTheLevelsWeaponLockedUntilItIsUnlocked(bool unlocked, string sprite)
    {
        PlayerWeaponSettings settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        // `GetSprite(1)` is expected to resolve index 1 of this list, the Katana, and pick that
        // element's sprite.
        settings.Unlockables = new[] { WeaponID.AssaultRifle, WeaponID.Katana };
        UIWeaponReward.Element[] elements =
        {
            new UIWeaponReward.Element { id = WeaponID.AssaultRifle, sprUnlock = new Sprite { name = "Rifle" }, sprLock = new Sprite { name = "Rifle locked" } },
            new UIWeaponReward.Element { id = WeaponID.Katana, sprUnlock = new Sprite { name = "Katana" }, sprLock = new Sprite { name = "Katana locked" } },
        };
        object reward = new UIWeaponReward();
        Set(reward, "settings", settings);
        Set(reward, "element", elements);
        // Only the unlocked state changes between the two rows, which chooses the locked or
        // unlocked sprite.
        Data.WeaponUnlocked(WeaponID.Katana, unlocked);

        Assert.Equal(sprite, ((UIWeaponReward)reward).GetSprite(1).name);
    }

    // C17 weapon pickup -------------------------------------------------------------------------------

    static FPSPlayer Player()
    {
        GameObject go = new GameObject("Player");
        // The tag and the character controller make this object count as the player for the
        // pickup's trigger.
        go.tag = "Player";
        go.AddComponent<CharacterController>();
        return go.AddComponent<FPSPlayer>();
    }

    static WeaponPickupC17 Pickup(WeaponID id)
    {
        GameObject go = new GameObject(id + " pickup");
        // A trigger collider is used, so the pickup reacts to overlap and does not block movement.
        go.AddComponent<BoxCollider>().isTrigger = true;
        WeaponPickupC17 pickup = go.AddComponent<WeaponPickupC17>();
        pickup.weaponID = id;
        pickup.pickupSound = new AudioClip();
        return pickup;
    }

    [Fact]
    public void WeaponPickupC17_SpawnsTheWeaponIntoTheEmptyHand()
    {
        FPSPlayer player = Player();
        PlayerWeapons weapons = Child("FPS Weapons", player.transform).AddComponent<PlayerWeapons>();
        Weapon katana = Dormant<Weapon>("Katana prefab");
        katana.id = WeaponID.Katana;
        Set(weapons, "weaponPrefabs", new[] { katana });
        WeaponPickupC17 pickup = Pickup(WeaponID.Katana);

        // Two frames are run so the trigger can fire and the pickup can act on it.
        Engine.Run(2);

        Assert.Equal(WeaponID.Katana, weapons.currentWeaponID);
        Assert.True(weapons.activeWeapon.unlocked);
        Assert.Equal(1, weapons.totalWeapons);
        // A destroyed Unity object converts to false, so this asserts that the pickup removed
        // itself.
        Assert.False(pickup);
    }

    // A pickup for a weapon already held tops up its ammo without taking the weapon in hand; one that
    // stays in the world gives no ammo.
    [Theory]
    [InlineData(true, 30, false)]
    [InlineData(false, 25, true)]
    public void WeaponPickupC17_TopsUpAHeldWeaponAndKeepsTheOneInHand(bool removeOnUse, int ammo, bool stays)
    {
        FPSPlayer player = Player();
        Transform holder = Child("FPS Weapons", player.transform).transform;
        // Both weapons are already held and the rifle is the one expected in hand; the katana
        // pickup must not switch to it.
        Weapon rifle = Gun(WeaponID.AssaultRifle, holder, true);
        Weapon katana = Gun(WeaponID.Katana, holder, true);
        katana.ammo = 25;
        PlayerWeapons weapons = holder.gameObject.AddComponent<PlayerWeapons>();
        WeaponPickupC17 pickup = Pickup(WeaponID.Katana);
        pickup.removeOnUse = removeOnUse;

        Engine.Run(2);

        // Starting from 25, a removable pickup tops the katana up to 30, while one that stays
        // leaves it at 25.
        Assert.Equal(ammo, katana.ammo);
        Assert.Same(rifle, weapons.activeWeapon);
        Assert.Equal(stays, (bool)pickup);
    }

    // JSON array wrapper ------------------------------------------------------------------------------

    [Fact]
    public void JsonArray_ReadsAndWritesArraysUnderItems()
    {
        // The flag passed as false is the second argument of `ToJson`; the checks only need the
        // "Items" key and the values.
        string json = JsonArray.ToJson(new[] { 3, 1, 2 }, false);

        Assert.Contains("\"Items\"", json);
        // The values round-trip in their original order, 3, 1, 2, with no sorting.
        Assert.Equal(new[] { 3, 1, 2 }, JsonArray.FromJson<int>(json));
        Assert.Equal(new[] { "a", "b" }, JsonArray.FromJson<string>("{\"Items\":[\"a\",\"b\"]}"));
    }
}
