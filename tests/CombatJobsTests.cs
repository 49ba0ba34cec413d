using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static TestScene;

// Combat odds and ends: projectiles, damage relays, kill volumes, the free helicopter, climbing, the play-test bot.
public class CombatJobsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Engine.Reset runs before every test and no
    /// scene, message or timer carries over from the one before.
    /// </summary>
    public CombatJobsTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent. The
    /// hit-box tests rely on this to put a collider a set distance ahead of the object that holds
    /// the damage handler.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Most scene pieces here (walls, triggers, players, projectiles) start from this: a named
    /// object at a world position with a BoxCollider of the given size.
    /// </summary>
    static GameObject Box(string name, Vector3 at, Vector3 size)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// A fresh FPSPlayer starts at 100 hit points, as the damage tests below expect. The "Player"
    /// tag is set before the component is added.
    /// </summary>
    static FPSPlayer Player(Vector3 at)
    {
        GameObject go = Box("FPS Player", at, new Vector3(1, 2, 1));
        go.tag = "Player";
        return go.AddComponent<FPSPlayer>();
    }

    static UIManager Ui()
    {
        var go = new GameObject("UIManager");
        // The object is kept inactive while saveMe and m_SaveLifeButton are wired; both point at
        // the same SaveLifeScript. So whatever runs when the manager comes alive finds them set.
        go.SetActive(false);
        UIManager ui = go.AddComponent<UIManager>();
        ui.saveMe = ui.m_SaveLifeButton = Child(go, "SaveMe", Vector3.zero).AddComponent<SaveLifeScript>();
        // The SaveMe popup starts hidden; the death-volume test expects it shown after the player
        // falls in.
        ui.saveMe.gameObject.SetActive(false);
        go.SetActive(true);
        return ui;
    }

    // The scene's main camera, which tells the level scripts who the player is.
    static void MainCamera(FPSPlayer player)
    {
        var go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        // CameraKick.playerObj is the link from this camera to the player's object.
        go.AddComponent<CameraKick>().playerObj = player.gameObject;
    }

    // An enemy's gun as a level holds it, aimed along +z from the origin.
    static EnemyWeapon Gun(BaseEnemyWeapon.Properties properties, GameObject arrow)
    {
        EnemyWeapon gun = new GameObject("Gun").AddComponent<EnemyWeapon>();
        // Fields go in as name/value pairs. A null arrow gives a gun that fires no projectile, as
        // in the burst test, where hits still land on the player.
        Set(gun, "properties", properties, "dependencies", new BaseEnemyWeapon.Dependencies { arrow = arrow });
        return gun;
    }

    // Stands for the damage handler of the shooter kit the UFPS senders were written for: it takes "Damage"(float).
    public class KitDamageHandler : MonoBehaviour
    {
        /// <summary>
        /// Running total of every amount received, so a test can check both that damage arrived and
        /// how much.
        /// </summary>
        public float taken;

        /// <summary>
        /// Nothing in this file calls it directly. It is private and takes one float, so the
        /// senders under test can only reach it by name, as a "Damage" message.
        /// </summary>
        void Damage(float amount)
        {
            taken += amount;
        }
    }

    // Projectiles and guns ----------------------------------------------------------------------------

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AppleHangsUntilShotOrStruckThenDropsWithItsSound(bool struck)
    {
        GameObject apple = Box("Apple", new Vector3(0, 5, 0), Vector3.one * 0.3f);
        Rigidbody body = apple.AddComponent<Rigidbody>();
        // With gravity off, the apple hangs at y 5 through the first 30 frames. Only AppleFall
        // switching gravity back on makes it drop, which the body.useGravity check confirms.
        body.useGravity = false;
        AudioSource sound = apple.AddComponent<AudioSource>();
        apple.AddComponent<AppleFall>();
        Engine.Run(30);
        Assert.Equal(5f, apple.transform.position.y);
        Assert.False(sound.isPlaying);

        // The stone starts 3 units behind and flies at 10 units a second along +z, so it reaches
        // the apple in about 0.3 s, some 18 of the 40 frames. The other case shoots the apple for
        // 10 damage.
        if (struck)
        {
            GameObject stone = Box("Stone", new Vector3(0, 5, -3), Vector3.one * 0.3f);
            Rigidbody stoneBody = stone.AddComponent<Rigidbody>();
            stoneBody.useGravity = false;
            stoneBody.velocity = new Vector3(0, 0, 10);
        }
        else
        {
            Shoot(apple, 10f);
        }
        Engine.Run(40);

        Assert.True(body.useGravity);
        Assert.True(apple.transform.position.y < 4.5f);
        Assert.True(sound.isPlaying);
        // Either way, the fall's sound is expected to play at a randomised pitch between 0.75 and
        // 1.
        Assert.InRange(sound.pitch, 0.75f, 1f);
        NoErrors();
    }

    static GameObject ArrowPrefab()
    {
        // Parked at y -1000, below the y -100 cut in Arrows(), so this template is never counted
        // as a fired arrow.
        GameObject arrow = Box("Arrow", new Vector3(0, -1000, 0), new Vector3(0.1f, 0.1f, 0.5f));
        ArrowProjectile projectile = arrow.AddComponent<ArrowProjectile>();
        projectile.Body = arrow.AddComponent<Rigidbody>();
        projectile.ShotForce = 3f;
        projectile.StickTime = 1f;
        return arrow;
    }

    static ArrowProjectile[] Arrows()
    {
        // FindObjectsOfType also returns the parked prefab; the height filter drops it and keeps
        // only arrows in play.
        return Object.FindObjectsOfType<ArrowProjectile>().Where(a => a.transform.position.y > -100).ToArray();
    }

    [Fact]
    public void EnemyBowArrowHurtsThePlayerOnceAndIsGone()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 10));
        EnemyWeapon bow = Gun(new BaseEnemyWeapon.Properties { damage = 12 }, ArrowPrefab());
        // One frame lets the new components run their first update before Fire is started.
        Engine.Step();

        bow.StartCoroutine(bow.Fire(player.transform));
        Engine.Step();
        Assert.Single(Arrows());

        Engine.Run(30);
        // 12 damage from 100 leaves 88. After 30 frames this also shows the arrow hit only once.
        Assert.Equal(88, player.hitPoints);
        Assert.Empty(Arrows());
        NoErrors();
    }

    [Fact]
    public void ArrowThatHitsAWallSticksThereForItsStickTime()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 10));
        // The wall spans z 4.5 to 5.5 between the bow at the origin and the player at z 10, so the
        // arrow cannot reach the player.
        Box("Wall", new Vector3(0, 0, 5), new Vector3(10, 10, 1));
        EnemyWeapon bow = Gun(new BaseEnemyWeapon.Properties(), ArrowPrefab());
        Engine.Step();

        bow.StartCoroutine(bow.Fire(player.transform));
        Engine.Run(20);
        ArrowProjectile arrow = Arrows().Single();
        Vector3 stuckAt = arrow.transform.position;
        // The arrow stops about at the wall's near face at z 4.5, so its position is allowed from
        // 3.5 to 5.
        Assert.InRange(stuckAt.z, 3.5f, 5f);

        // It must not move for 30 frames and must be gone 40 frames later. With StickTime 1 s at
        // about 60 frames a second, that brackets its removal.
        Engine.Run(30);
        Assert.Equal(stuckAt, arrow.transform.position);
        Engine.Run(40);
        Assert.True(arrow == null);
        Assert.Equal(100, player.hitPoints);
    }

    [Fact]
    public void EnemyGunBurstPlaysItsShotSoundAndHurtsThePlayerThroughTheLeanCollider()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 10));
        // The lean collider at z 8 stands in front of the player at z 10, so the shots hit it
        // rather than the player's own box. The damage must still reach the player.
        Box("Lean collider", new Vector3(0, 0, 8), new Vector3(2, 2, 1)).AddComponent<LeanColliderDamage>();
        AudioSource source = new GameObject("Gun audio").AddComponent<AudioSource>();
        source.volume = 0.5f;
        var shot = new AudioClip();
        // Three shots of 7.9 are expected to cost 7 each: 100 - 21 = 79, not 100 - 23.7. fireRate
        // 0.1 lets all three fit well inside the 30 frames.
        EnemyWeapon gun = Gun(new BaseEnemyWeapon.Properties { burstShots = 3, damage = 7.9f, fireRate = 0.1f }, null);
        Set(gun, "audio", new BaseEnemyWeapon.Audio { source = source, fireClip = shot });
        Engine.Step();

        gun.StartCoroutine(gun.Fire(player.transform));
        Engine.Run(30);

        Assert.Equal(100 - 3 * 7, player.hitPoints);
        Assert.Same(shot, source.clip);
        // Each shot plays the fire clip through the given source at a randomised pitch from 0.86
        // to 1.
        Assert.InRange(source.pitch, 0.86f, 1f);
        Assert.True(source.isPlaying);
        NoErrors();
    }

    [Fact]
    public void UFPSProjectileHandsItsDamageUpToTheHandlerAndIsUsedUp()
    {
        var target = new GameObject("Target");
        KitDamageHandler handler = target.AddComponent<KitDamageHandler>();
        // The collider sits on a child 5 units ahead, while the handler is on the parent. The hit
        // must travel up from the child's object to reach KitDamageHandler.
        Child(target, "Hit box", new Vector3(0, 0, 5)).AddComponent<BoxCollider>();
        GameObject projectile = Box("Projectile", Vector3.zero, Vector3.one * 0.2f);
        projectile.GetComponent<BoxCollider>().isTrigger = true;
        projectile.AddComponent<Rigidbody>().useGravity = false;
        // A trigger moving at 20 units a second covers the 5 units in 0.25 s, about 15 of the 30
        // frames.
        projectile.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        projectile.AddComponent<UFPSDamageSender>().damage = 25;

        Engine.Run(30);

        // Exactly 25 shows one hit, and the null check shows the projectile destroyed itself on
        // that hit.
        Assert.Equal(25f, handler.taken);
        Assert.True(projectile == null);
        NoErrors();
    }

    [Theory]
    [InlineData(1.5f, 10f)]
    [InlineData(3f, 0f)]
    public void UFPSMeleeSenderPassesDamageOnlyToWhatIsWithinReachAhead(float distance, float expected)
    {
        var target = new GameObject("Target");
        KitDamageHandler handler = target.AddComponent<KitDamageHandler>();
        // A hit box 1.5 ahead gets the full 10 and one 3 ahead gets nothing, so the sender's reach
        // lies between those two distances.
        Child(target, "Hit box", new Vector3(0, 0, distance)).AddComponent<BoxCollider>();
        var melee = new GameObject("Melee");
        AudioSource audio = melee.AddComponent<AudioSource>();
        UFPS_DamageSender sender = melee.AddComponent<UFPS_DamageSender>();
        // -1 sets every layer bit, so the mask excludes no layer.
        sender.mask = -1;
        sender.hitSound = new AudioClip();
        Engine.Step();

        // The message goes to the melee object itself. Its UFPS_DamageSender is expected to pass
        // the amount on to whatever it finds ahead, and to play hitSound only on a hit.
        melee.SendMessage("Damage", 10f);

        Assert.Equal(expected, handler.taken);
        Assert.Equal(expected > 0, audio.isPlaying);
    }

    [Fact]
    public void KunaiSpinsAtItsSpeedInDegreesPerSecond()
    {
        KunaiRotation kunai = new GameObject("Kunai").AddComponent<KunaiRotation>();
        kunai.ySpeed = 90;

        Engine.Run(61);

        Assert.InRange(kunai.transform.eulerAngles.y, 88f, 92f);
    }

    [Fact]
    public void TimedBombExplodesWhenItsCountdownRunsOut()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 2));
        var bomb = new GameObject("Bomb").AddComponent<ExplosiveObjectNew>();
        bomb.damage = 30;
        // With a 1 s countdown, the bomb must not have gone off after 50 frames (about 0.83 s) but
        // must have by 70 (about 1.17 s).
        var timer = new GameObject("Timer").AddComponent<timedBombDetonate>();
        timer.bombToGo = bomb;
        timer.countDownTimer = 1f;

        Engine.Run(50);
        Assert.Equal(100, player.hitPoints);
        // While the countdown is on, Running(timer) is expected to report 1.
        Assert.Equal(1, Running(timer));

        Engine.Run(20);
        // The player stands 2 units from the bomb and takes its 30 damage once, leaving 70. The
        // later checks show the spent bomb is removed and does no more harm.
        Assert.Equal(70, player.hitPoints);
        Engine.Run(70);
        Assert.True(bomb == null);
        Assert.Equal(70, player.hitPoints);
        NoErrors();
    }

    // The free-hovering horde helicopter, inside the box of its four clamp pivots (x -20..20, z -20..20, y 10..25).
    static HelicopterMovementController Chopper(GameObject bullet, GameObject fire)
    {
        // The four pivots' positions give the x and z bounds the hover test checks. The helicopter
        // starts inside them at (5, 15, 5).
        new GameObject("ClampHelicpoterFrontPivot").transform.position = new Vector3(-20, 10, 0);
        new GameObject("ClampHelicpoterBackPivot").transform.position = new Vector3(20, 10, 0);
        new GameObject("ClampHelicpoterLeftPivot").transform.position = new Vector3(0, 10, 20);
        new GameObject("ClampHelicpoterRightPivot").transform.position = new Vector3(0, 10, -20);
        var go = new GameObject("Helicopter");
        go.transform.position = new Vector3(5, 15, 5);
        GameObject mesh = Child(go, "Mesh", Vector3.zero);
        Painted<MeshRenderer>(mesh);
        HelicopterMovementController heli = go.AddComponent<HelicopterMovementController>();
        // The muzzle is a child one unit ahead, a shot is due every 0.5 s, and a height offset of
        // 0 aims at the player's own position, which the facing check in the hover test needs.
        Set(heli, "meshObject", mesh, "bullet", bullet, "bulletOrigin", Child(go, "Muzzle", Vector3.forward).transform,
            "bulletForce", 30f, "bulletTime", 0.5f, "fireFX", fire, "playerTargetHeightOffset", 0f);
        return heli;
    }

    [Fact]
    public void HelicopterHoversInsideItsPivotsFacingThePlayerAndItsBulletsHurt()
    {
        FPSPlayer player = Player(Vector3.zero);
        // Another parked template, below everything else in the scene; each fired bullet is meant
        // to carry its damage of 5.
        GameObject bullet = Box("Bullet", new Vector3(0, -1000, 0), Vector3.one * 0.2f);
        bullet.AddComponent<Rigidbody>().useGravity = false;
        Set(bullet.AddComponent<HelicopterBulletController>(), "damage", 5);
        HelicopterMovementController heli = Chopper(bullet, new GameObject("Fire"));
        var seen = new List<Vector3>();

        // Positions are sampled every frame for 180 frames, about 3 s. Every sample must stay
        // inside the pivots' box, and more than 10 different ones prove the helicopter really
        // moved.
        for (int i = 0; i < 180; i++)
        {
            Engine.Step();
            seen.Add(heli.transform.position);
        }

        Assert.All(seen, p => Assert.True(p.x >= -20 && p.x <= 20 && p.y >= 10 && p.y <= 25 && p.z >= -20 && p.z <= 20));
        Assert.True(seen.Distinct().Count() > 10);
        Assert.True(Vector3.Angle(heli.transform.forward, player.transform.position - heli.transform.position) < 1f);
        // At 5 a bullet, 90 or less means at least two bullets reached the player.
        Assert.True(player.hitPoints <= 90);
        NoErrors();
    }

    [Fact]
    public void HelicopterFiresEveryBulletTimeWhileItMovesInSteps()
    {
        Player(Vector3.zero);
        GameObject bullet = Box("Bullet", new Vector3(0, -1000, 0), Vector3.one * 0.2f);
        bullet.AddComponent<Rigidbody>().useGravity = false;
        Chopper(bullet, new GameObject("Fire"));

        Engine.Run(200);
        // 200 frames is about 3.3 s; with a shot due every 0.5 s, the test expects exactly 6
        // logged shots. The message text is matched as written.
        Assert.Equal(6, Debug.messages.Count(m => m.Contains("Helicoper fire")));
    }

    [Fact]
    public void ShotDownHelicopterFallsBurningCountsOnceForTheHordeAndIsRemoved()
    {
        Player(Vector3.zero);
        var hordeObject = new GameObject("Horde");
        // The horde manager is added while the object is inactive and is disabled, so only its
        // otherEnemyCounter takes part. That counter is the number the downed helicopter must
        // lower.
        hordeObject.SetActive(false);
        ABTest_HordeModeManager horde = hordeObject.AddComponent<ABTest_HordeModeManager>();
        horde.enabled = false;
        horde.otherEnemyCounter = 2;
        hordeObject.SetActive(true);
        var fire = new GameObject("Fire");
        fire.SetActive(false);
        HelicopterMovementController heli = Chopper(new GameObject("Bullet"), fire);
        Engine.Step();

        // One 60 hit leaves the helicopter flying: the counter stays 2 and the fire stays off.
        heli.TakeDamage(60);
        Engine.Step();
        Assert.Equal(2, horde.otherEnemyCounter);
        Assert.False(fire.activeSelf);

        // 180 damage in all brings it down. Within 60 frames the counter drops once, to 1, the
        // fire shows, and it sinks more than 2 units.
        heli.TakeDamage(60);
        heli.TakeDamage(60);
        float height = heli.transform.position.y;
        Engine.Run(60);
        Assert.Equal(1, horde.otherEnemyCounter);
        Assert.True(fire.activeSelf);
        Assert.True(heli.transform.position.y < height - 2);

        // After 250 more frames the wreck is expected to have been destroyed.
        Engine.Run(250);
        Assert.True(heli == null);
    }

    // Bodies, kill volumes, hit boxes ---------------------------------------------------------------

    [Fact]
    public void RemoveBodyClearsTheBodyAfterItsStayTimeButLeavesTheGunPickup()
    {
        var body = new GameObject("Ragdoll");
        RemoveBody remove = body.AddComponent<RemoveBody>();
        remove.bodyStayTime = 1f;
        remove.GunPickup = Child(body, "Gun pickup", Vector3.up);

        // A 1 s stay keeps the body past 50 frames and removes it by 70.
        Engine.Run(50);
        Assert.False(body == null);

        Engine.Run(20);
        Assert.True(body == null);
        Assert.False(remove.GunPickup == null);
        // The pickup is a child, and destroying a parent destroys its children, so it must be
        // detached first. A null parent shows it was.
        Assert.Null(remove.GunPickup.transform.parent);
    }

    [Fact]
    public void DeathVolumeKillsEnemiesAndOffersThePlayerTheSaveMePopup()
    {
        UIManager ui = Ui();
        new GameObject("Difficulty").AddComponent<DynamicDifficultyManager>();
        Cubes();
        // The volume is a trigger 100 by 2 by 100 at y -20, so it reaches up to y -19 under
        // everything dropped from y -5.
        Box("Death", new Vector3(0, -20, 0), new Vector3(100, 2, 100)).AddComponent<Death>().GetComponent<Collider>().isTrigger = true;

        // Falling 14 units from y -5 to the volume's top takes about 1.7 s at the default 9.81
        // gravity (14 = 4.9 t²), inside the 2 s of the 120 frames.
        FPSPlayer player = Player(new Vector3(0, -5, 0));
        player.gameObject.AddComponent<Rigidbody>();
        GameObject enemy = Box("Enemy", new Vector3(10, -5, 0), new Vector3(1, 2, 1));
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<CharacterDamage>();
        Painted<SkinnedMeshRenderer>(Child(enemy, "Skin", Vector3.zero));
        // The crate is tagged Enemy but has no CharacterDamage. NoErrors at the end checks the
        // volume copes with it without logging an error.
        GameObject crate = Box("Crate", new Vector3(-10, -5, 0), Vector3.one);
        crate.tag = "Enemy";
        crate.AddComponent<Rigidbody>();

        Engine.Run(120);

        Assert.True(enemy == null);
        Assert.True(ui.saveMe.gameObject.activeSelf);
        // The player is offered SaveMe instead of losing hit points to the volume.
        Assert.Equal(100, player.hitPoints);
        NoErrors();
    }

    [Fact]
    public void ShotSoldierLosesHitPointsAndFlashesRed()
    {
        new GameObject("Difficulty").AddComponent<DynamicDifficultyManager>();
        GameObject soldier = Box("Soldier", Vector3.zero, new Vector3(1, 2, 1));
        CharacterDamage damage = soldier.AddComponent<CharacterDamage>();
        SkinnedMeshRenderer skin = Painted<SkinnedMeshRenderer>(Child(soldier, "Skin", Vector3.zero));
        Engine.Step();

        Shoot(soldier, 60);
        // 60 damage from 100 leaves 40. The flash is checked on the skinned mesh's material right
        // after the shot.
        Assert.Equal(40, damage.hitPoints);
        Assert.Equal(Color.red, skin.material.color);
        NoErrors();
    }

    [Fact]
    public void ShotSoldierWithoutASkinnedMeshDiesAndIsRemoved()
    {
        new GameObject("Difficulty").AddComponent<DynamicDifficultyManager>();
        Cubes();
        GameObject soldier = Box("Soldier", Vector3.zero, new Vector3(1, 2, 1));
        soldier.AddComponent<CharacterDamage>();
        Painted<MeshRenderer>(Child(soldier, "Body", Vector3.zero));
        Engine.Step();

        // 150 is more than the 100 a soldier starts with. The body here is a plain MeshRenderer,
        // and one step later the soldier must be gone.
        Shoot(soldier, 150);
        Engine.Step();
        Assert.True(soldier == null);
        NoErrors();
    }

    [Fact]
    public void HeadShotShowsItsCanvasAndTheKillingBlowSlowsTime()
    {
        Player(new Vector3(0, 0, 10));
        UIManager ui = Ui();
        ui.m_HeadshotCanvas = new GameObject("Headshot canvas");
        ui.m_HeadshotCanvas.SetActive(false);
        var enemy = new GameObject("Enemy");
        Stats stats = enemy.AddComponent<Stats>();
        stats.maxHealth = 50;
        GameObject head = Child(enemy, "Head", Vector3.up);
        head.AddComponent<BoxCollider>();
        stats.hShot = head.AddComponent<HeadShot>();
        Engine.Step();

        // 60 to the head beats the enemy's 50 maxHealth, so this one shot is the killing blow. It
        // must both show the headshot canvas and set timeScale to 0.3.
        Shoot(head, 60);
        Assert.True(ui.m_HeadshotCanvas.activeSelf);
        Assert.Equal(0.3f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void AssignedEnemyChasesThePlayerFromBeyondItsHearing()
    {
        FPSPlayer player = Player(Vector3.zero);
        MainCamera(player);
        var go = new GameObject("Enemy");
        go.SetActive(false);
        // The enemy starts 40 units from the player, beyond its hearing. assignEnemy must hand it
        // the player as target, which it finds through the main camera set up above.
        go.transform.position = new Vector3(0, 0, 40);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Stats>().maxHealth = 50;
        Enemy enemy = go.AddComponent<Enemy>();
        go.AddComponent<assignEnemy>();
        // All three components are added while the object is inactive, so each one's start-up sees
        // the others.
        go.SetActive(true);

        Engine.Run(120);

        Assert.Same(player.transform, enemy.target);
        Assert.Equal(Enemy.State.Chase, enemy.state);
        // Below 36 means it closed more than 4 units in the 120 frames.
        Assert.True(enemy.position.z < 36, enemy.position.ToString());
        NoErrors();
    }

    [Fact]
    public void FindAllVehiclesListsTheVehiclesUnderItButNotTheWayPoints()
    {
        var go = new GameObject("Vehicles");
        go.SetActive(false);
        GameObject truck = Child(go, "Truck", Vector3.zero);
        Child(go, "WayPoints", Vector3.zero);
        GameObject jeep = Child(go, "Jeep", Vector3.zero);
        Child(jeep, "Wheel", Vector3.zero);
        FindAllVehicles all = go.AddComponent<FindAllVehicles>();
        go.SetActive(true);

        Assert.Same(all, FindAllVehicles.instance);
        // Only direct children count, in order: the WayPoints child is skipped and the Wheel under
        // the jeep is not listed.
        Assert.Equal(new[] { truck, jeep }, all.vehicles);
    }

    // The player's body and camera --------------------------------------------------------------------

    [Fact]
    public void PunchOrKickSwitchesOnOnlyTheStrikingLimb()
    {
        var go = new GameObject("Character");
        Animator animator = go.AddComponent<Animator>();
        var limbs = new Dictionary<eAttackLimb, Collider>();
        foreach (eAttackLimb type in new[] { eAttackLimb.Hand_L, eAttackLimb.Hand_R, eAttackLimb.Foot_L, eAttackLimb.Foot_R })
        {
            GameObject limb = Child(go, type.ToString(), Vector3.zero);
            limbs[type] = limb.AddComponent<BoxCollider>();
            limb.AddComponent<AttackLimb>().type = type;
        }
        go.AddComponent<PlayerCharacterController>();
        animator.Play("Idle");
        Engine.Step();
        // After one frame in Idle, every limb collider is off.
        Assert.All(limbs.Values, c => Assert.False(c.enabled));

        // Fire2 is the kick: exactly one limb must switch on and neither hand, so it is a foot.
        Input.SetButtonDown("Fire2");
        Engine.Step();

        Assert.True(animator.GetBool("Kick"));
        Assert.Single(limbs.Values, c => c.enabled);
        Assert.False(limbs[eAttackLimb.Hand_L].enabled || limbs[eAttackLimb.Hand_R].enabled);
    }

    [Fact]
    public void ThirdPersonCameraClosesOnItsCameraPositionAndFacing()
    {
        // The camera has no reference to this spot in the test, so its name, CamPos, is what the
        // camera goes by.
        var spot = new GameObject("CamPos");
        spot.transform.position = new Vector3(0, 3, -5);
        spot.transform.forward = new Vector3(1, 0, 0);
        ThirdPersonCamera camera = new GameObject("Camera").AddComponent<ThirdPersonCamera>();

        Engine.Run(10);
        // After 10 frames it is still more than a unit away, so it moves smoothly rather than
        // jumping there. After 160 frames it must be within 0.05 units and 2° of the spot's
        // facing.
        Assert.True(Vector3.Distance(camera.transform.position, spot.transform.position) > 1f);

        Engine.Run(150);
        Assert.True(Vector3.Distance(camera.transform.position, spot.transform.position) < 0.05f);
        Assert.True(Vector3.Angle(camera.transform.forward, spot.transform.forward) < 2f);
    }

    [Fact]
    public void ForwardCollisionFeelsAWallAheadAndGroundUnderTheNextStep()
    {
        var ui = new GameObject("UIManager");
        ui.SetActive(false);
        // The UI is wired while inactive; the probe reads forward input from this joystick through
        // UIManager's GamePlay.
        UIGamePlay gameplay = Child(ui, "Gameplay", Vector3.zero).AddComponent<UIGamePlay>();
        gameplay.joystick = Child(ui, "Joystick", Vector3.zero).AddComponent<Joystick>();
        ui.AddComponent<UIManager>().GamePlay = gameplay;
        ui.SetActive(true);
        var player = new GameObject("Player");
        CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
        capsule.height = 2;
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(10, 1, 10));
        // The ground's top is at y 0. The wall spans z 1 to 2 and y 0.5 to 1.5, just ahead of the
        // capsule (height 2) standing at the origin.
        GameObject wall = Box("Wall", new Vector3(0, 1, 1.5f), new Vector3(10, 1, 1));
        // ForwardCollision is a plain object, so nothing calls Update for it; the test calls it by
        // hand after each change.
        var probe = new ForwardCollision();
        Set(probe, "layerMask", (LayerMask)(-1));
        probe.Set(player.transform, capsule);

        // With no forward input it reports no wall, though the wall is there.
        probe.Update();
        Assert.False(probe.Wall);

        // Pushing the stick forward makes the probe look ahead: it finds the wall and ground under
        // the next step.
        gameplay.joystick.verticalVirtualAxis.Update(1);
        probe.Update();
        Assert.True(probe.Wall);
        Assert.True(probe.Step);

        Object.DestroyImmediate(wall);
        // The ground ends at z 5, so from z 4.8 there is no ground under the next step. With the
        // wall destroyed there is nothing ahead either.
        player.transform.position = new Vector3(0, 0, 4.8f);
        probe.Update();
        Assert.False(probe.Wall);
        Assert.False(probe.Step);
    }

    [Fact]
    public void SwipeSetsTheDirectionsOfAPressedMovePastItsSensitivityForThatFrame()
    {
        var swipe = new Swipe();
        Input.SetMousePosition(new Vector3(100f, 100f, 0f));
        Input.SetMouseButtonDown(0);
        swipe.Update();
        Engine.Step();

        // From (100, 100) to (130, 40) is dx +30, dy -60: only Down is set. IsSwiping with two
        // flags needs both, so Down|Right is false. That puts the sensitivity above 30 and at most
        // 60.
        Input.SetMousePosition(new Vector3(130f, 40f, 0f));
        swipe.Update();
        Assert.True(swipe.IsSwiping(SwipeDirection.Down));
        Assert.False(swipe.IsSwiping(SwipeDirection.Down | SwipeDirection.Right));

        // The move counts from the last position, not the press. (130, 40) to (40, 100) is dx -90,
        // dy +60, which sets both Left and Up.
        Input.SetMousePosition(new Vector3(40f, 100f, 0f));
        swipe.Update();
        Assert.True(swipe.IsSwiping(SwipeDirection.Left | SwipeDirection.Up));
        // A frame without movement clears the direction, so a swipe lasts only the frame it is
        // seen in.
        swipe.Update();
        Assert.Equal(SwipeDirection.None, swipe.Direction);

        // Once the button is up, even a 160-unit move sets nothing.
        Input.SetMouseButtonUp(0);
        Input.SetMousePosition(new Vector3(200f, 100f, 0f));
        swipe.Update();
        Assert.Equal(SwipeDirection.None, swipe.Direction);
    }

    [Fact]
    public void EdgeClimbPullsThePlayerOverTheLedgeAndWaitsToBeReArmed()
    {
        FPSPlayer player = Player(Vector3.zero);
        player.gameObject.AddComponent<Rigidbody>().useGravity = false;
        player.gameObject.AddComponent<InputControl>();
        FPSRigidBodyWalker walker = player.gameObject.AddComponent<FPSRigidBodyWalker>();
        MainCamera(player);
        // The trigger at the origin already overlaps the player, so the climb starts in the first
        // frames without any input.
        GameObject edge = Box("Edge", Vector3.zero, new Vector3(2, 2, 2));
        BoxCollider edgeTrigger = edge.GetComponent<BoxCollider>();
        edgeTrigger.isTrigger = true;
        edge.AddComponent<EdgeClimbTrigger>();
        GameObject rearm = Box("Re-arm", new Vector3(0, 0, -20), new Vector3(2, 2, 2));
        rearm.GetComponent<BoxCollider>().isTrigger = true;
        rearm.AddComponent<EdgeClimbTriggerActivate>().triggerToActivate = edgeTrigger;

        Engine.Run(5);
        Assert.True(walker.climbing);
        Assert.True(walker.grounded);
        // While climbing, the walker is held grounded with forward input 1 and the player rises.
        Assert.Equal(1, walker.inputY);
        Assert.True(player.transform.position.y > 0);

        Engine.Run(40);
        float z = player.transform.position.z;
        Assert.True(z > 0.5f);
        Assert.False(walker.climbing);
        // When the climb ends the edge trigger is switched off, so the player staying in it does
        // not start another climb. The next 30 frames show the player stays put.
        Assert.False(edgeTrigger.enabled);
        Engine.Run(30);
        Assert.Equal(z, player.transform.position.z);

        Input.SetAxis("Vertical", 1);
        Engine.Run(30);
        // With Vertical held at 1 the walker covers 2 units in 30 frames, and it stops once the
        // axis is back at 0.
        Assert.Equal(z + 2, player.transform.position.z, 3);
        Input.SetAxis("Vertical", 0);
        Engine.Run(30);
        Assert.Equal(z + 2, player.transform.position.z, 3);

        // Standing in the re-arm trigger switches the edge trigger back on.
        player.transform.position = rearm.transform.position;
        Engine.Step();
        Assert.True(edgeTrigger.enabled);
        NoErrors();
    }

    // The play-test bot ------------------------------------------------------------------------------

    static int ClosedPort()
    {
        // Port 0 makes the system pick a free port. Stopping the listener leaves nothing on it, so
        // requests sent there fail to connect.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // The bot on the player in a level, its log folder in a temp folder and its server on this machine.
    static AIPlayer Bot(string server)
    {
        // Each bot gets Level1 loaded and a data folder named at random under the temp folder. The
        // tests that call this delete that folder at their end.
        Engine.Start();
        SceneManager.LoadScene("Level1");
        Application.dataPath = Path.Combine(Path.GetTempPath(), "combat-tests-" + Path.GetRandomFileName());
        var go = new GameObject("FPS Player");
        // Inactive so the URLs below are set before the bot's start-up code runs on activation.
        // The server address must end in "/" for these paths.
        go.SetActive(false);
        AIPlayer bot = go.AddComponent<AIPlayer>();
        bot.initDataURL = server + "init";
        bot.postDataURL = server + "write";
        bot.deleteDataURL = server + "delete";
        bot.screenShotURL = server + "shot";
        return bot;
    }

    [Fact]
    public void PlayTestBotStartsAFreshLocalLogAndReportsTheGameToItsServer()
    {
        // Disposed at the end of the test. The bot's log lines end with the server's reply, "ok"
        // here.
        using var server = new LocalServer("ok");
        AIPlayer bot = Bot(server.url);
        string log = Path.Combine(Application.dataPath, "myDataFolder", "playerAILog.html");
        Directory.CreateDirectory(Path.GetDirectoryName(log));
        // A stale log from a "last run" is put in place first, so the check below shows activation
        // replaces it with an empty HTML body.
        File.WriteAllText(log, "last run");

        bot.gameObject.SetActive(true);
        Assert.Contains("<title>Player AI Log</title></head><body>\n</body>\n</html>", File.ReadAllText(log));
        RunUntil(() => Debug.messages.Contains("Log: deleting data: ok") && Debug.messages.Contains("Log: PlayerAI data added: ok"));

        Assert.Contains("/delete file=PlayerAIData_3.html", server.requests);
        Assert.Contains(server.requests, r => r.StartsWith("/write?var=") && r.EndsWith(" action=Game: <b>Game</b><br>&file=PlayerAIData_3.html"));
        // Switching the bot's object on sends its start-up reports, but does not make the bot
        // active.
        Assert.False(bot.isActive);
        NoErrors();
        Directory.Delete(Application.dataPath, true);
    }

    // The bot on a player with its rifle, the camera, the HUD and the result screen as the bot reads them, switched on.
    static AIPlayer ActiveBot(string server)
    {
        AIPlayer bot = Bot(server);
        GameObject body = bot.gameObject;
        body.AddComponent<Rigidbody>();
        body.AddComponent<InputControl>();
        body.AddComponent<Movement>();
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<FPSPlayer>();
        GameObject weapons = Child(body, "FPS Weapons", Vector3.up);
        Weapon rifle = Child(weapons, "Rifle", Vector3.zero).AddComponent<Weapon>();
        rifle.id = WeaponID.AssaultRifle;
        rifle.unlocked = true;
        rifle.bulletsLeft = 30;
        rifle.values.fireRate = 0.1f;
        rifle.values.range = 100;
        weapons.AddComponent<PlayerWeapons>();
        new GameObject("PlayerAIPersistent").AddComponent<AIPlayerPersistent>();
        new GameObject("FPS Camera").AddComponent<SmoothMouseLook>();
        new GameObject("SnapAimingObject").AddComponent<AimingSnap>();
        // The HUD and the result screen as the bot reads them, by child index; every popup is closed.
        var ui = new GameObject("UI");
        ui.AddComponent<UIManager>();
        // Panels 0 to 7 go under the UI and 8 to 12 under Panel0, which also gets all 13 popups,
        // so from i 8 its children alternate panel and popup. Only Panel0 is active.
        for (int i = 0; i < 13; i++)
        {
            Child(i < 8 ? ui : ui.transform.GetChild(0).gameObject, "Panel" + i, Vector3.zero).SetActive(i == 0);
            Child(ui.transform.GetChild(0).gameObject, "Popup" + i, Vector3.zero).SetActive(false);
        }
        var result = new GameObject("UI (Result Screen)");
        result.SetActive(false);
        GameObject canvas = Child(result, "Canvas", Vector3.zero);
        for (int i = 0; i < 12; i++)
        {
            Child(canvas, "Item" + i, Vector3.zero);
        }
        for (int i = 0; i < 3; i++)
        {
            // The last of the 12 canvas items, Item11, gets the three buttons.
            Child(canvas.transform.GetChild(11).gameObject, "Button" + i, Vector3.zero);
        }
        body.SetActive(true);
        Engine.Step();

        // isActive is set and InitParameters called only after the body has been switched on and
        // has run one frame.
        bot.isActive = true;
        bot.InitParameters();
        return bot;
    }

    [Fact]
    public void PlayTestBotAddsEntriesToItsLocalLogAboveTheBodyEnd()
    {
        // The port refuses connections, so the bot's web requests fail while its local log is
        // still written.
        AIPlayer bot = Bot("http://127.0.0.1:" + ClosedPort() + "/");
        bot.gameObject.SetActive(true);
        bot.CreateEntry("Bot", "Died");
        bot.CreateEntry("Bot", "Won");

        string[] lines = File.ReadAllLines(Path.Combine(Application.dataPath, "myDataFolder", "playerAILog.html"));
        // The first line is the header. Each entry lands on its own line before the closing tags,
        // in the order written; the "Bot" argument does not appear in the line.
        Assert.Equal(new[] { "Died", "Won", "</body>", "</html>" }, lines.Skip(1));
        Directory.Delete(Application.dataPath, true);
    }

    [Fact]
    public void ActivePlayTestBotSensesClosesOnAndShootsTheNearestEnemy()
    {
        AIPlayer bot = ActiveBot("http://127.0.0.1:" + ClosedPort() + "/");
        GameObject body = bot.gameObject;
        Weapon rifle = body.GetComponentInChildren<Weapon>();
        GameObject foe = Box("Enemy", new Vector3(3, 0, 8), new Vector3(1, 4, 1));
        foe.tag = "Enemy";
        // The foe's own Enemy script is disabled, so it stands still at about 8.5 units from the
        // bot.
        foe.AddComponent<Enemy>().enabled = false;
        Engine.Run(150);

        Assert.Equal(AIPlayer.AIState.Attack, bot.aiState);
        Assert.Same(foe.transform, bot.target);
        Assert.True(Vector3.Distance(body.transform.position, foe.transform.position) < 2.5f);
        Assert.Same(foe, bot.detectionArray[0]);
        // Fewer than 30 bullets shows the rifle fired.
        Assert.True(rifle.bulletsLeft < 30);
        NoErrors();
        Directory.Delete(Application.dataPath, true);
    }

    [Fact]
    public void PlayTestBotWithNoEnemyLeavesAFarCubeAndRescansFiveTimesASecond()
    {
        AIPlayer bot = ActiveBot("http://127.0.0.1:" + ClosedPort() + "/");
        Cubes().SpawnBlocks(new Vector3(0, 0, 10), Painted<MeshRenderer>(new GameObject("Vehicle")).material);
        int before = Debug.messages.Count(m => m.EndsWith("Refresh Targets</color>"));
        Engine.Run(2);
        Assert.Equal(AIPlayer.AIState.Idle, bot.aiState);

        // 58 frames is just under a second; one scan every 0.2 s gives 4 or 5 in that time,
        // depending on where the count starts.
        Engine.Run(58);
        Assert.InRange(Debug.messages.Count(m => m.EndsWith("Refresh Targets</color>")) - before, 4, 5);
        NoErrors();
        Directory.Delete(Application.dataPath, true);
    }

    [Fact]
    public void PlayTestBotSendsItsReportAfterTwentyMinutesOfPlayWithNoTarget()
    {
        using var server = new LocalServer("ok");
        AIPlayer bot = ActiveBot(server.url);
        // 1199.9 s is 0.1 s short of 20 minutes (1200 s), so the limit passes within a few frames.
        Set(bot, "timeInSeconds", 1199.9f);
        // The first "added: ok" comes from the start-up report, as in the first bot test; the
        // second is the twenty-minute report.
        RunUntil(() => Debug.messages.Count(m => m == "Log: PlayerAI data added: ok") == 2);

        string report = server.requests.Single(r => r.Contains("Time to finish level reach more than 20 minutes"));
        Assert.StartsWith("/write?var=", report);
        Assert.Contains("Game: Game, Level: Level1", report);
        Assert.Contains("AI state:Idle", report);
        Assert.Contains("Screenshot: <img src=", report);
        Directory.Delete(Application.dataPath, true);
    }
}
