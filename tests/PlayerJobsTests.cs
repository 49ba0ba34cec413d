/*
 * Exercises the player's gameplay components in a simulated scene. Each test builds GameObjects
 * with the helpers below, advances the engine with Engine.Step or Engine.Run, and then asserts on
 * hit points, ammo, held weapons, currency or which hint objects are active. xUnit makes a new
 * instance for every test, so the constructor's Engine.Reset runs before each one. Shared stores
 * such as Data, BlockCurrency and Input are set only by the tests that rely on them. Many
 * components are made with Dormant and switched on with SetActive(true) after their fields are
 * wired. Private serialized fields are filled through Set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// The player's jobs: pickups, damage and heal zones, the weapon shop and the tutorials' stages.
public class PlayerJobsTests
{
    public PlayerJobsTests()
    {
        Engine.Reset();
    }

    // Scene setup -------------------------------------------------------------------------------------

    static FPSPlayer Player(float hitPoints)
    {
        // CharacterController is a Collider, so it gives the player a body that the trigger zones
        // can overlap.
        GameObject go = new GameObject("Player");
        go.tag = "Player";
        go.AddComponent<CharacterController>();
        FPSPlayer player = go.AddComponent<FPSPlayer>();
        // Written after AddComponent, so the health each test passes in replaces FPSPlayer's own
        // starting value.
        player.hitPoints = hitPoints;
        return player;
    }

    // The player's "FPS Weapons" object. PlayerWeapons is added after the weapon children it collects.
    static Transform Holder(FPSPlayer player)
    {
        return Child("FPS Weapons", player.transform).transform;
    }

    static GameObject Zone(string name, Vector3 position)
    {
        // Zones are trigger boxes. Tests place them at the origin, where Player leaves the player,
        // so the two overlap at once, or at x = 10 so nothing happens until the player is moved
        // there.
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static void Click(UIButton button)
    {
        // A full tap is simulated as pointer down then pointer up, with null passed as the event
        // data.
        button.OnPointerDown(null);
        button.OnPointerUp(null);
    }

    // Pickups -----------------------------------------------------------------------------------------

    [Fact]
    public void AmmoPickup_TopsUpTheHeldWeaponToItsMaximumAndIsUsedUp()
    {
        FPSPlayer player = Player(100f);
        Transform holder = Holder(player);
        // The last argument of Gun is true here and false for the weapons the tests treat as
        // locked or not yet held, such as the Katana in the drop test.
        Weapon gun = Gun(WeaponID.AssaultRifle, holder, true);
        gun.ammo = 25;
        holder.gameObject.AddComponent<PlayerWeapons>();
        AmmoPickup pickup = Zone("Ammo", Vector3.zero).AddComponent<AmmoPickup>();
        pickup.weaponID = WeaponID.AssaultRifle;
        // 25 rounds plus 10 would be 35, so the asserted 30 shows the top-up is capped at the
        // rifle's maximum.
        pickup.ammoToAdd = 10;

        Engine.Run(2);

        Assert.Equal(30, gun.ammo);
        // A destroyed Unity object converts to false, so this asserts that the pickup removed
        // itself after use.
        Assert.False(pickup);
    }

    [Fact]
    public void WeaponPickup_PutsTheSpawnedWeaponInTheEmptyHand()
    {
        FPSPlayer player = Player(100f);
        PlayerWeapons weapons = Holder(player).gameObject.AddComponent<PlayerWeapons>();
        Weapon katana = Dormant<Weapon>("Katana prefab");
        katana.id = WeaponID.Katana;
        // No weapon child sits under the holder, so the katana found by the asserts must be built
        // from this prefab list; the prefab's id matches the pickup's weaponID.
        Set(weapons, "weaponPrefabs", new[] { katana });
        WeaponPickup pickup = Zone("Katana pickup", Vector3.zero).AddComponent<WeaponPickup>();
        pickup.weaponID = WeaponID.Katana;

        Engine.Run(2);

        Assert.Equal(WeaponID.Katana, weapons.currentWeaponID);
        Assert.Equal(1, weapons.totalWeapons);
        Assert.True(weapons.activeWeapon.gameObject.activeInHierarchy);
        // The player's WeaponBehaviorComponent must be the very object that PlayerWeapons now
        // holds in hand.
        Assert.Same(weapons.activeWeapon, player.WeaponBehaviorComponent);
        Assert.False(pickup);
    }

    [Fact]
    public void HealthPickup_HealsThePlayerWhoTouchesItAndIsUsedUp()
    {
        FPSPlayer player = Player(50f);
        HealthPickup pickup = Zone("Battery", Vector3.zero).AddComponent<HealthPickup>();
        pickup.healthToAdd = 25f;

        Engine.Run(2);

        // 50 plus 25 is 75, below the 100 cap that HealPlayer_StopsAtMaximumHitPoints checks.
        Assert.Equal(75f, player.hitPoints);
        Assert.False(pickup);
    }

    [Fact]
    public void HealthPickup_StaysWhenThePlayerIsAtFullHealth()
    {
        FPSPlayer player = Player(100f);
        // healthToAdd keeps its default. At full health nothing is healed, and the pickup must
        // still exist afterwards.
        HealthPickup pickup = Zone("Battery", Vector3.zero).AddComponent<HealthPickup>();

        Engine.Run(2);

        Assert.Equal(100f, player.hitPoints);
        Assert.True(pickup);
    }

    // Zones and the player's health ----------------------------------------------------------------------

    [Fact]
    public void DamageZone_HurtsThePlayerOncePerDelay()
    {
        FPSPlayer player = Player(100f);
        DamageZone zone = Zone("Acid", Vector3.zero).AddComponent<DamageZone>();
        // The first hit takes 100 down to 90, not 89.1, so the test expects the fractional part of
        // 10.9 to be dropped.
        zone.damage = 10.9f;
        zone.delay = 1f;

        Engine.Run(2);
        Assert.Equal(90f, player.hitPoints);

        // 50 more frames bring no second hit, but 20 after that do, so the second hit lands
        // between frame 53 and frame 72 after entry.
        Engine.Run(50);
        Assert.Equal(90f, player.hitPoints);

        Engine.Run(20);
        Assert.Equal(80f, player.hitPoints);
    }

    [Fact]
    public void HealZone_HealsUpToItsLimitThenGoes()
    {
        FPSPlayer player = Player(40f);
        HealZone zone = Zone("Medbay", Vector3.zero).AddComponent<HealZone>();
        zone.heal = 10f;
        // From 40 hit points, a limit of 50 allows exactly 90. The zone is expected to give that
        // much within 120 frames and then destroy itself.
        zone.limit = 50f;

        Engine.Run(120);

        Assert.Equal(90f, player.hitPoints);
        Assert.False(zone);
    }

    [Fact]
    public void HealZone_ThatStaysHealsNoMoreOnceItsLimitIsGiven()
    {
        FPSPlayer player = Player(40f);
        HealZone zone = Zone("Medbay", Vector3.zero).AddComponent<HealZone>();
        zone.heal = 10f;
        zone.limit = 50f;
        // With removeAfterUse off, the zone survives. Its 50-point limit was spent in the first
        // 120 frames, so after 30 damage (90 to 60) a further 60 frames in the zone heal nothing.
        zone.removeAfterUse = false;

        Engine.Run(120);
        Assert.Equal(90f, player.hitPoints);

        player.ApplyDamage(30);
        Engine.Run(60);
        Assert.Equal(60f, player.hitPoints);
        Assert.True(zone);
    }

    [Fact]
    public void ApplyDamage_KillingBlowOpensTheSaveMePopupOnce()
    {
        UIManager ui = Dormant<UIManager>("UIManager");
        SaveLifeScript saveMe = Dormant<SaveLifeScript>("SaveMe", ui.transform);
        // saveMe is assigned while the UIManager is still inactive, and only then is the manager
        // switched on.
        ui.saveMe = saveMe;
        ui.gameObject.SetActive(true);
        AnalyticsManager analytics = new GameObject("Analytics").AddComponent<AnalyticsManager>();
        DynamicDifficultyManager difficulty = Dormant<DynamicDifficultyManager>("DynamicDifficulty");
        difficulty.m_Increment = 0.1f;
        difficulty.gameObject.SetActive(true);
        FPSPlayer player = Player(20f);
        // One step runs before the crush collider exists, so every manager and the player have
        // started before any damage arrives.
        Engine.Step();
        Zone("Elevator floor", Vector3.zero).AddComponent<ElevatorCrushCollider>().squishSnd = new AudioClip();

        Engine.Run(2);

        // From 20 hit points the crush leaves -81, so the collider deals 101, which is more than a
        // full 100 hit points.
        Assert.Equal(-81f, player.hitPoints);
        Assert.True(saveMe.gameObject.activeSelf);
        Assert.Equal(1, analytics.m_NumberOfDeaths);
        Assert.Equal(0.9f, difficulty.GetDifficulty(), 3);
        // The popup is closed by hand. A further 5 damage to the already dead player must not
        // reopen it; this is the "once" in the test name.
        saveMe.gameObject.SetActive(false);
        player.ApplyDamage(5);
        Assert.False(saveMe.gameObject.activeSelf);
    }

    [Fact]
    public void HealPlayer_StopsAtMaximumHitPoints()
    {
        FPSPlayer player = Player(90f);

        // 90 plus 25 would be 115; the asserted 100 is the maximum.
        player.HealPlayer(25f);

        Assert.Equal(100f, player.hitPoints);
    }

    // Weapons -----------------------------------------------------------------------------------------

    [Fact]
    public void DropWeapon_InHandSwitchesToTheNextHeldWeaponSkippingLockedOnes()
    {
        FPSPlayer player = Player(100f);
        Transform holder = Holder(player);
        Weapon rifle = Gun(WeaponID.AssaultRifle, holder, true);
        Gun(WeaponID.Katana, holder, false);
        Weapon saber = Gun(WeaponID.Saber, holder, true);
        PlayerWeapons weapons = holder.gameObject.AddComponent<PlayerWeapons>();
        // After one step PlayerWeapons has picked its first held weapon, the rifle, as the active
        // one.
        Engine.Step();
        Assert.Same(rifle, weapons.activeWeapon);

        // Dropping the weapon in hand moves to the saber and passes over the katana made with
        // false. The count falls from 2 held to 1, and SwitchToNext with a single weapon stays on
        // it.
        weapons.DropWeapon(WeaponID.AssaultRifle);

        Assert.Same(saber, weapons.activeWeapon);
        Assert.Equal(1, weapons.totalWeapons);
        Assert.False(rifle.gameObject.activeSelf);
        weapons.SwitchToNext();
        Assert.Same(saber, weapons.activeWeapon);
    }

    [Fact]
    public void PlayerWeapons_HoldsTheOwnedWeaponsWithTheLastOneEquippedInHand()
    {
        // Data marks Katana and Saber unlocked and Katana as the last weapon used. The katana
        // child is made with false, yet it ends up in hand.
        Data.WeaponUnlocked(WeaponID.Katana, true);
        Data.WeaponUnlocked(WeaponID.Saber, true);
        Data.LastWeapon(WeaponID.Katana);
        FPSPlayer player = Player(100f);
        Transform holder = Holder(player);
        Gun(WeaponID.AssaultRifle, holder, true);
        Weapon katana = Gun(WeaponID.Katana, holder, false);
        PlayerWeapons weapons = holder.gameObject.AddComponent<PlayerWeapons>();
        // The saber exists only as a prefab; the asserted count of 3 is rifle, katana and saber.
        Set(weapons, "weaponPrefabs", new[] { Gun(WeaponID.Saber, null, false) });
        Engine.Step();

        Assert.Same(katana, weapons.activeWeapon);
        Assert.True(weapons[WeaponID.Saber].unlocked);
        Assert.Equal(3, weapons.totalWeapons);
    }

    [Fact]
    public void Weapon_FiresWhileAiFireUsingTheClipThenReloadsFromAmmo()
    {
        Weapon gun = Gun(WeaponID.AssaultRifle, null, true);
        gun.bulletsPerClip = 2;
        gun.bulletsLeft = 1;
        gun.ammo = 5;
        gun.values = new Weapon.Values { damage = 10f, fireRate = 0.5f, range = 20f };
        GameObject enemy = new GameObject("Enemy");
        // The gun sits at the origin and the enemy 5 units along z, inside the gun's range of 20.
        enemy.transform.position = new Vector3(0f, 0f, 5f);
        enemy.AddComponent<BoxCollider>();
        Stats stats = enemy.AddComponent<Stats>();
        stats.maxHealth = 100f;
        // A first step runs before aiFire is raised, so both objects have started before any shot.
        Engine.Step();

        gun.aiFire = true;
        Engine.Step();
        // One step of aiFire fires one round: 10 damage takes the enemy from 100 to 90, and the
        // clip goes from 1 to 0.
        Assert.Equal(90f, stats.Health);
        Assert.Equal(0, gun.bulletsLeft);

        // After 40 frames the clip of 2 is full again. The two rounds come out of the 5 in
        // reserve, leaving 3, and no further hit has landed.
        Engine.Run(40);
        Assert.Equal(2, gun.bulletsLeft);
        Assert.Equal(3, gun.ammo);
        Assert.Equal(90f, stats.Health);
    }

    // Weapon shop -------------------------------------------------------------------------------------

    [Fact]
    public void WeaponShop_BuysAWeaponAndAnUpgradeWithCubesAndEquipsIt()
    {
        Weapon rifle = Dormant<Weapon>("Rifle prefab");
        rifle.id = WeaponID.AssaultRifle;
        // The rifle costs 50 and its single upgrade 20. With the 100 cubes added below, buying
        // both should leave 50 and then 30.
        WeaponUpgrade scopeUpgrade = new WeaponUpgrade { id = WeaponUpgrade.ID.Upgrade1 };
        Set(scopeUpgrade, "cost", 20);
        WeaponStats stats = ScriptableObject.CreateInstance<WeaponStats>();
        Set(stats, "_id", WeaponID.AssaultRifle);
        Set(stats, "cost", 50);
        Set(stats, "_weapon", rifle);
        Set(stats, "upgrade", new[] { scopeUpgrade });

        UIWeapon uiWeapon = Dormant<UIWeapon>("Rifle");
        uiWeapon.id = WeaponID.AssaultRifle;
        uiWeapon.locked = Child("Lock", uiWeapon.transform).AddComponent<SpriteRenderer>();
        uiWeapon.lockedIcon = Child("Lock icon", uiWeapon.transform).AddComponent<SpriteRenderer>();
        GameObject scope = Child("Scope", uiWeapon.transform);
        // The attachment ties Upgrade1 to the Scope child, so equipping that upgrade shows up as
        // the Scope object turning on.
        WeaponAttachment attachment = new WeaponAttachment();
        Set(attachment, "_upgradeID", WeaponUpgrade.ID.Upgrade1);
        Set(attachment, "_type", WeaponAttachType.Scope);
        Set(attachment, "_gameObject", scope);
        WeaponAttachmentManager attachments = new WeaponAttachmentManager();
        Set(attachments, "attachment", new[] { attachment });
        Set(uiWeapon, "_stats", stats);
        Set(uiWeapon, "attachmentManager", attachments);

        WeaponWorldSpacePage page = Dormant<WeaponWorldSpacePage>("Page");
        Set(page, "weapons", new[] { uiWeapon });

        // The slot's button is what Click drives below, and its equippedMark is the Equipped child
        // the asserts inspect.
        UIUpgradeSlot slot = Dormant<UIUpgradeSlot>("Scope slot");
        slot.id = WeaponUpgrade.ID.Upgrade1;
        UIButton slotButton = Child("Button", slot.transform).AddComponent<UIButton>();
        GameObject equipped = Child("Equipped", slot.transform);
        Set(slot, "button", slotButton);
        Set(slot, "titleLabel", Child("Title", slot.transform).AddComponent<Text>());
        Set(slot, "costLabel", Child("Cost", slot.transform).AddComponent<Text>());
        Set(slot, "costAndIcon", Child("Cost and icon", slot.transform));
        Set(slot, "equippedMark", equipped);
        Set(slot, "animator", slot.gameObject.AddComponent<Animator>());

        UIUpgradeSlotManager slotManager = Dormant<UIUpgradeSlotManager>("Slots");
        Set(slotManager, "slots", new[] { slot });
        Set(slotManager, "buyUpgradeButtonText", Child("Buy text", slotManager.transform).AddComponent<Text>());
        Set(slotManager, "buyUpgradeButtonCostText", Child("Buy cost", slotManager.transform).AddComponent<Text>());
        Set(slotManager, "blockIcon", Child("Block icon", slotManager.transform).AddComponent<Image>());
        Set(slotManager, "buyUpgradeButton", Child("Buy upgrade", slotManager.transform).AddComponent<UIButton>());

        UIWeaponUpgradeScreen screen = Dormant<UIWeaponUpgradeScreen>("Shop");
        UIButton buyWeapon = Child("Buy weapon", screen.transform).AddComponent<UIButton>();
        // Each named field the shop screen reads gets a freshly made component under the screen.
        foreach (string text in new[] { "weaponName", "UICurrency", "UIWeaponCost" })
        {
            Set(screen, text, Child(text, screen.transform).AddComponent<Text>());
        }
        foreach (string button in new[] { "closeButton", "freeCubesButton", "plusButton", "magicButton" })
        {
            Set(screen, button, Child(button, screen.transform).AddComponent<UIButton>());
        }
        Set(screen, "buyWeaponButton", buyWeapon);
        Set(screen, "upgradeSlotManager", slotManager);
        Set(screen, "page", page);
        Set(screen, "buyWeaponAnimator", screen.gameObject.AddComponent<Animator>());
        Set(screen, "currencyAnimator", screen.gameObject.AddComponent<Animator>());
        Set(screen, "toggleUpgrade", new[] { slot });
        Set(screen, "statsSlider", new[] { Child("Damage", screen.transform).AddComponent<Slider>(),
            Child("Fire rate", screen.transform).AddComponent<Slider>(), Child("Range", screen.transform).AddComponent<Slider>() });

        Finder finder = Dormant<Finder>("Finder");
        // The Finder lists the shop screen. All six objects are then switched on in the order of
        // this array, Finder first.
        Set(finder, "item", new List<UnityEngine.Object> { screen });
        foreach (Component c in new Component[] { finder, uiWeapon, page, slot, slotManager, screen })
        {
            c.gameObject.SetActive(true);
        }
        BlockCurrency.Add(100);
        Engine.Step();

        Click(buyWeapon);
        Assert.True(Data.WeaponUnlocked(WeaponID.AssaultRifle));
        Assert.Equal(WeaponID.AssaultRifle, Data.LastWeapon());
        Assert.Equal(50, BlockCurrency.Balance);

        // The first click on the slot buys the upgrade for 20, taking the balance from 50 to 30,
        // and equips it.
        Click(slotButton);
        Assert.Equal(30, BlockCurrency.Balance);
        Assert.True(slot.Unlocked);
        Assert.True(scope.activeSelf);
        Assert.True(equipped.activeSelf);

        // The next two clicks unequip and re-equip the upgrade. The balance stays at 30, so an
        // upgrade already bought is not charged again.
        Click(slotButton);
        Assert.False(scope.activeSelf);
        Assert.False(equipped.activeSelf);
        Click(slotButton);
        Assert.True(scope.activeSelf);
        Assert.Equal(30, BlockCurrency.Balance);
    }

    [Fact]
    public void WeaponSelection_ScrollsThePageToTheClickedWeapon()
    {
        WeaponWorldSpacePage page = Dormant<WeaponWorldSpacePage>("Page");
        UIWeapon[] row = { Dormant<UIWeapon>("A"), Dormant<UIWeapon>("B"), Dormant<UIWeapon>("C") };
        foreach (UIWeapon weapon in row)
        {
            // locked and lockedIcon share one sprite, so a single activeSelf check covers both.
            weapon.locked = weapon.lockedIcon = Child("Lock", weapon.transform).AddComponent<SpriteRenderer>();
        }
        row[1].id = WeaponID.Katana;
        Data.WeaponUnlocked(WeaponID.Katana, true);
        Set(page, "weapons", row);
        page.gameObject.SetActive(true);
        // Only B carries the Katana id, which Data marks unlocked, so only B's lock is hidden when
        // the page starts.
        Assert.True(row[0].locked.gameObject.activeSelf);
        Assert.False(row[1].locked.gameObject.activeSelf);
        WeaponSelection third = new GameObject("C button").AddComponent<WeaponSelection>();
        third.index = 2;
        Engine.Step();

        third.OnClick();
        Engine.Run(60);

        // After the click on index 2 and 60 frames, C rests at the page's origin, and A, two slots
        // before it, is expected at x = -4.
        Assert.Equal(2, page.SelectedWeaponIndex);
        Assert.Equal(Vector3.zero, row[2].localPosition);
        Assert.Equal(new Vector3(-4f, 0f, 0f), row[0].localPosition);
    }

    // Tutorials ---------------------------------------------------------------------------------------

    static UIInformationManager Info()
    {
        UIInformationManager info = Dormant<UIInformationManager>("Info");
        // Each text sits inside its own panel object, and the skip button is a plain child.
        info.m_LevelText = Child("Level text", Child("Level panel", info.transform).transform).AddComponent<Text>();
        info.m_EnemyText = Child("Enemy text", Child("Enemy panel", info.transform).transform).AddComponent<Text>();
        info.SkipTutorialButton = Child("Skip", info.transform);
        info.gameObject.SetActive(true);
        return info;
    }

    static Stats Enemy()
    {
        Stats enemy = new GameObject("Enemy").AddComponent<Stats>();
        enemy.maxHealth = 100f;
        return enemy;
    }

    [Fact]
    public void LinearLevelManager_AdvancesFromGrabWeaponOnceThePlayerHoldsAGun()
    {
        Info();
        FPSPlayer player = Player(100f);
        // The player gets a WeaponBehaviorComponent up front. The rifle under the holder is made
        // with false, so the player does not hold it yet.
        player.WeaponBehaviorComponent = Child("Hands", player.transform).AddComponent<WeaponBehavior>();
        Transform holder = Holder(player);
        Gun(WeaponID.AssaultRifle, holder, false);
        holder.gameObject.AddComponent<PlayerWeapons>();
        Zone("Tutorial gun", new Vector3(10f, 0f, 0f)).AddComponent<WeaponPickup>().weaponID = WeaponID.AssaultRifle;
        LinearLevelManager tutorial = Dormant<LinearLevelManager>("Tutorial");
        GameObject grabHint = new GameObject("Grab hint");
        GameObject ammoHint = new GameObject("Ammo hint");
        // The ammo hint starts hidden, so its activation below marks the move to the next stage.
        ammoHint.SetActive(false);
        tutorial.GrabWeaponTutorial = new[] { grabHint };
        tutorial.PickUpAmmoTutorial = new[] { ammoHint };
        tutorial.TutorialCanvas = new GameObject("Canvas");
        tutorial.PickupTutorial = new GameObject("Pickup hint");
        tutorial.gameObject.SetActive(true);

        // 240 frames with the player away from the pickup at x = 10 leave the grab stage in place.
        Engine.Run(240);
        Assert.True(grabHint.activeSelf);

        // Moving the player onto the pickup lets it take the rifle. Within two frames the tutorial
        // swaps the grab hint for the ammo hint.
        player.transform.position = new Vector3(10f, 0f, 0f);
        Engine.Run(2);

        Assert.False(grabHint.activeSelf);
        Assert.True(ammoHint.activeSelf);
    }

    [Fact]
    public void TutorialManager_AdvancesFromLookToMovementWhenThePlayerTurns()
    {
        Info();
        UIGamePlay gameplay = Dormant<UIGamePlay>("Gameplay");
        gameplay.cubePanel = Child("Cubes", gameplay.transform);
        gameplay.pauseButtonGameObject = Child("Pause", gameplay.transform);
        gameplay.firePanel = Child("Fire", gameplay.transform);
        gameplay.crosshairs = Child("Crosshairs", gameplay.transform).AddComponent<Image>();
        gameplay.joystick = Child("Joystick", gameplay.transform).AddComponent<UnityStandardAssets.CrossPlatformInput.Joystick>();
        gameplay.gameObject.SetActive(true);
        // A MainCamera-tagged camera is created alongside the gameplay UI and the player.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        FPSPlayer player = Player(100f);
        TutorialManager tutorial = Dormant<TutorialManager>("Tutorial");
        TextOrImageFader look = Dormant<TextOrImageFader>("Look hint");
        look.FadeSpeed = 10f;
        // The look fader gets empty Text and Image arrays and a fade speed of 10, so it has
        // nothing to draw.
        look.m_Texts = new Text[0];
        look.m_Images = new Image[0];
        TextOrImageFader move = Dormant<TextOrImageFader>("Move hint");
        tutorial.LookTutorial = look;
        tutorial.MovementTutorial = move;
        tutorial.enemies = new[] { Enemy() };
        tutorial.OriginalDeactivate = new GameObject[0];
        tutorial.GrabWeaponTutorial = new GameObject[0];
        tutorial.ShootTutorial = new GameObject[0];
        tutorial.TutorialCanvas = new GameObject("Canvas");
        tutorial.gameObject.SetActive(true);

        Engine.Run(200);
        Assert.True(look.gameObject.activeSelf);
        Assert.False(move.gameObject.activeSelf);

        // A 45 degree turn about y is the look the tutorial waits for. Twenty frames later the
        // look hint is off and the movement hint is on.
        player.transform.Rotate(0f, 45f, 0f);
        Engine.Run(20);

        Assert.False(look.gameObject.activeSelf);
        Assert.True(move.gameObject.activeSelf);
    }

    [Fact]
    public void LinearLevelManagerLvl2_MovesOnWhenThePlayerReachesTheMarkedPlaceAndWhenHeCrouches()
    {
        Info();
        UIGamePlay gameplay = Dormant<UIGamePlay>("Gameplay");
        gameplay.fireButtonImage = Child("Fire button", gameplay.transform).AddComponent<Image>();
        gameplay.gameObject.SetActive(true);
        FPSPlayer player = Player(100f);
        // A kinematic Rigidbody is not moved by physics, so only the position writes below move
        // the player.
        player.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        player.gameObject.AddComponent<InputControl>();
        player.gameObject.AddComponent<FPSRigidBodyWalker>();
        LinearLevelManagerLvl2 tutorial = Dormant<LinearLevelManagerLvl2>("Tutorial");
        GameObject moveHint = new GameObject("Move hint");
        GameObject shootHint = new GameObject("Shoot hint");
        moveHint.SetActive(false);
        shootHint.SetActive(false);
        tutorial.OriginalDeactivate = new GameObject[0];
        tutorial.enemies = new Stats[0];
        tutorial.ShootTutorial = new GameObject[0];
        tutorial.ShootTutorialObjs = new GameObject[0];
        tutorial.MoveToTutorial = new[] { moveHint };
        tutorial.MoveToTutorialObjs = new GameObject[0];
        // The stage's trigger sits at x = 10, away from the player, until the player is placed on
        // it.
        tutorial.MoveToTutorialTrigger = Zone("Marked place", new Vector3(10f, 0f, 0f)).AddComponent<PlayerTrigger>();
        tutorial.ShootTutorial2 = new[] { shootHint };
        tutorial.gameObject.SetActive(true);

        Engine.Run(240);
        Assert.True(moveHint.activeSelf);
        Assert.False(shootHint.activeSelf);

        // After the player reaches the marked place and 200 frames pass, the move hint is off and
        // the second shoot hint is on.
        player.transform.position = new Vector3(10f, 0f, 0f);
        Engine.Run(200);

        Assert.False(moveHint.activeSelf);
        Assert.True(shootHint.activeSelf);

        GameObject crouchHint = new GameObject("Crouch hint");
        GameObject crawlHint = Inactive("Crawl hint");
        tutorial.CrouchTutorial = new[] { crouchHint };
        tutorial.MoveToTutorialCrawl = new[] { crawlHint };
        // The crouch and crawl hints are wired only now, and the private stage is forced to Crouch
        // through Set rather than played through the stages in between.
        Set(tutorial, "state", LinearLevelManagerLvl2.TutorialStage.Crouch);
        Engine.Run(200);
        Assert.True(crouchHint.activeSelf);

        // Pressing Crouch completes the stage within two frames: the crouch hint goes off and the
        // crawl hint comes on.
        Input.SetButton("Crouch", true);
        Engine.Run(2);
        Assert.False(crouchHint.activeSelf);
        Assert.True(crawlHint.activeSelf);
    }
}
