/*
 * Builds small scenes in code and steps them frame by frame to check what the enemies and a few
 * helper components do. The covered enemies are a ground soldier, a spider, a tank, a helicopter,
 * a flying object and a spider bot, plus bullet pooling, explosions, the enemy manager, difficulty
 * scaling, the comic and an idle animation. Each test builds its objects inactive, sets their
 * fields, then activates them, so components start up with the values already in place. The helper
 * methods at the top assemble those objects. The constructor resets the engine before each test,
 * so scenes never carry over.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static TestScene;

public class EnemyJobsTests
{
    public EnemyJobsTests()
    {
        // Runs once per test, because a new instance is made for every test method, so each test
        // starts from an empty scene.
        Engine.Reset();
    }

    /// <summary>
    /// Puts a player at the given point with a 1 by 2 by 1 box collider, so shots, raycasts and
    /// explosions have a body to reach.
    /// </summary>
    static FPSPlayer Player(Vector3 at)
    {
        var go = new GameObject("FPS Player");
        go.tag = "Player";
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        return go.AddComponent<FPSPlayer>();
    }

    /// <summary>
    /// Parents a new named object to the given one and places it in the parent's local space. An
    /// offset such as (0, 0, 1) therefore follows the parent's facing.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    static int ActiveCubes(CubePickupManager cubes)
    {
        // The c && check skips pool slots whose objects were destroyed, since a destroyed Unity
        // object tests as false. Only cubes whose own active flag is on are counted, so the result
        // is the number of cubes dropped and still lying out.
        return cubes.pool.Count(c => c && c.gameObject.activeSelf);
    }

    // The pooled round of the helicopter and the flying enemy.
    static GameObject Bullet()
    {
        var bullet = new GameObject("Bullet");
        // Kept inactive so it works as a template that the pool copies, not a live round. Gravity
        // is off so a fired round flies straight.
        bullet.SetActive(false);
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        // Set takes alternating field names and values. Here it gives each round 5 damage, 3
        // seconds before removal and a speed of 20.
        Set(bullet.AddComponent<HelicopterBullet>(), "damage", 5, "secondsForDestroy", 3f, "speed", 20f);
        return bullet;
    }

    /// <summary>
    /// Builds an enemy of the given type at a point. Spiders carry an ExplosiveObject of 30 damage;
    /// every other type gets a Gun child one unit up and one unit ahead.
    /// </summary>
    static Enemy Soldier(Vector3 at, Enemy.Type type)
    {
        var go = new GameObject("Enemy");
        // All components are added while the object is inactive, so Awake and OnEnable wait until
        // the type and distances below are set.
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Stats>().maxHealth = 50;
        if (type == Enemy.Type.Spider)
        {
            go.AddComponent<ExplosiveObject>().damage = 30;
        }
        else
        {
            Child(go, "Gun", new Vector3(0, 1, 1)).AddComponent<EnemyWeapon>();
        }
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.type = type;
        // Sets how close the player must come before the enemy reacts: hears within 15, attacks
        // within 4, stops at 3. Both ranges are pinned to a single value so the timing does not
        // vary between runs.
        enemy.distance.listen = 15;
        enemy.distance.attack = 4;
        enemy.distance.stop = 3;
        enemy.attackRange = new FloatRange(0.3f, 0.3f);
        enemy.lookRange = new FloatRange(0.2f, 0.2f);
        go.SetActive(true);
        return enemy;
    }

    [Fact]
    public void HumanoidEnemyHearsThePlayerComesCloseShootsAndDies()
    {
        // The player starts 12 units away, inside the listen distance of 15 but outside the attack
        // distance of 4. The enemy should start following within 3 frames.
        FPSPlayer player = Player(new Vector3(0, 0, 12));
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        GameObject body = enemy.gameObject;

        Engine.Run(3);
        Assert.Equal(Enemy.State.Follow, enemy.state);

        Engine.Run(240);
        Assert.Equal(Enemy.State.Attack, enemy.state);
        // The limit of 3.1 is the stop distance of 3 plus a little slack for the last frame of
        // movement.
        Assert.True(Vector3.Distance(enemy.position, player.transform.position) <= 3.1f);
        Assert.True(player.hitPoints < 100);

        // Deals damage equal to the current health, so one call kills. Three frames later the body
        // object must be destroyed.
        enemy.stats.Damage(enemy.stats.Health, Vector3.forward, player.transform.position);
        Engine.Run(3);
        Assert.True(body == null);
        NoErrors();
    }

    [Fact]
    public void SpiderTypeEnemyBlowsUpOnceInsteadOfShooting()
    {
        // The player is 8 units away. After 150 frames the 30 damage from the spider's
        // ExplosiveObject should leave exactly 70 of 100 hit points.
        FPSPlayer player = Player(new Vector3(0, 0, 8));
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Spider);
        GameObject body = enemy.gameObject;

        Engine.Run(150);
        Assert.Equal(70, player.hitPoints);

        Engine.Run(60);
        Assert.True(body == null);
        // Still 70 after another 60 frames, so the spider exploded once, not once per frame or per
        // attack.
        Assert.Equal(70, player.hitPoints);
        NoErrors();
    }

    [Fact]
    public void PatrolEnemyRoamsToRandomPointsWhenIdle()
    {
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        // No player is made, so the patrol enemy has nothing to follow. The move range is pinned
        // so roam and idle timing is the same on every run.
        enemy.behaviour.type = Enemy.BehaviourType.Patrol;
        enemy.moveRange = new FloatRange(0.2f, 0.2f);

        var seen = new HashSet<Enemy.State>();
        // Records every state seen over 300 frames. The checks need both Roam and Idle, no Follow,
        // and a position that has left the origin.
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            seen.Add(enemy.state);
        }

        Assert.Contains(Enemy.State.Roam, seen);
        Assert.Contains(Enemy.State.Idle, seen);
        Assert.DoesNotContain(Enemy.State.Follow, seen);
        Assert.True(enemy.position != Vector3.zero);
        // Running reports exactly one for the enemy after repeated roam and idle cycles, so
        // switching states does not stack more than one.
        Assert.Equal(1, Running(enemy));
        NoErrors();
    }

    [Fact]
    public void EnemyThatKeepsLosingInterestInTheNearbyPlayerListensWithOneCheck()
    {
        Player(new Vector3(0, 0, 12));
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        // An interest timer of 0.1 makes the enemy lose interest many times over the 60 frames. It
        // must still end in Follow with at most one count from Running.
        enemy.interestTimer = 0.1f;

        Engine.Run(60);
        Assert.Equal(Enemy.State.Follow, enemy.state);
        Assert.True(Running(enemy) <= 1);
        NoErrors();
    }

    /// <summary>
    /// Assembles a tank whose head, turret, barrel and muzzle form a chain of children, with the
    /// muzzle two units past the barrel on +z. Parts that AttackController, TankAIController and
    /// the state components use are wired in through fields.
    /// </summary>
    static GameObject Tank(FPSPlayer player, CubePickupManager cubes)
    {
        var tank = new GameObject("Tank");
        tank.SetActive(false);
        tank.AddComponent<NavMeshAgent>();
        tank.AddComponent<AudioSource>();
        tank.AddComponent<Animator>();
        Painted<MeshRenderer>(Child(tank, "Body", Vector3.zero));
        GameObject head = Child(tank, "Head", Vector3.zero);
        head.AddComponent<AudioSource>();
        GameObject turret = Child(head, "Turret", Vector3.zero);
        Painted<MeshRenderer>(turret);
        GameObject barrel = Child(turret, "Barrel", new Vector3(0, 0, 1));
        barrel.AddComponent<Animator>();
        Painted<MeshRenderer>(Child(barrel, "Gun", Vector3.zero));
        GameObject muzzle = Child(barrel, "Muzzle", new Vector3(0, 0, 2));
        muzzle.AddComponent<AudioSource>();

        var shell = new GameObject("Shell");
        // The shell template is parked 1000 units below the scene, so its collider touches nothing
        // before it is used.
        shell.transform.position = new Vector3(0, -1000, 0);
        shell.AddComponent<Rigidbody>().useGravity = false;
        shell.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        shell.AddComponent<proyectileController>();

        tank.AddComponent<TankStateController>().player = player.gameObject;
        AttackController attack = tank.AddComponent<AttackController>();
        attack.head = head;
        attack.GhostObject = new GameObject("Ghost").transform;
        attack.GhostObject2 = new GameObject("Ghost2").transform;
        // Zero inaccuracy on both axes makes every shell fly true. A fire range of 20 covers
        // players up to 20 units away, and the attack range of 60 sets a wider reaction distance.
        Set(attack, "fireRate", 0.5f, "aiming", 1.5f, "bulletSpeed", 30f, "damage", 10, "fireRange", 20f, "attackRange", 60f,
            "inaccuracyXYDegree", 0f, "inaccuracyZDegree", 0f, "playerHeightOffset", 0f, "isLostTime", 1f, "proyectile", shell,
            "spawnPoint", muzzle.transform, "barrel", barrel.transform, "fireParticle", new GameObject("Fire"), "dustParticle", new GameObject("Dust"));
        TankAIController ai = tank.AddComponent<TankAIController>();
        // Four empty clip slots, so code that indexes audioFX finds an array of that length.
        ai.audioFX = new AudioClip[4];
        ai.CubeManager = cubes;
        Set(tank.AddComponent<TankIdle>(), "wayPoints", new[] { new GameObject("Waypoint").transform });
        tank.AddComponent<TankMovement>();
        Set(tank.AddComponent<TankDamaged>(), "health", 100f, "damageDealt", 10);
        tank.SetActive(true);
        return tank;
    }

    [Fact]
    public void TankShellsThePlayerInFireRangeAndDiesWhenShot()
    {
        // The player stands 10 units ahead, inside the fire range of 20. After 60 frames hit
        // points of 80 mean exactly two hits of the damage 10 set in Tank.
        FPSPlayer player = Player(new Vector3(0, 0, 10));
        CubePickupManager cubes = Cubes();
        GameObject tank = Tank(player, cubes);

        Engine.Run(60);
        Assert.Equal(TankStateController.AIStates.Attacking, tank.GetComponent<TankStateController>().myAIState);
        Assert.Equal(80, player.hitPoints);

        // The collider is added only now, so Shoot has something to hit. Otherwise the tank's
        // shells in the first phase could have hit the tank's own body.
        tank.AddComponent<BoxCollider>();
        Shoot(tank, 10);
        Engine.Run(30);
        Assert.True(tank == null);
        Assert.True(ActiveCubes(cubes) > 0);
        NoErrors();
    }

    [Fact]
    public void TankLeavesTheGamePausedForAnAd()
    {
        // The player is 100 units away, so the tank has no target. The check is that the tank
        // leaves a time scale of 0 from PauseTheGame untouched across later frames.
        Tank(Player(new Vector3(0, 0, 100)), Cubes());
        Engine.Run(2);

        GamePauseTool.PauseTheGame();
        Engine.Run(2);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TankThatLosesSightOfThePlayerStartsSearching()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 10));
        var wall = new GameObject("Wall");
        // The wall at z = 6 is 10 by 10 by 1, standing across the line between the tank at the
        // origin and the player at z = 10.
        wall.transform.position = new Vector3(0, 0, 6);
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        TankStateController state = Tank(player, Cubes()).GetComponent<TankStateController>();

        Engine.Run(30);
        Assert.Equal(TankStateController.AIStates.Attacking, state.myAIState);

        Engine.Run(40);
        // After 40 more frames behind the wall the tank has moved to Search and set isSearching.
        // Hit points of 100 confirm no shell got past the wall.
        Assert.Equal(TankStateController.AIStates.Search, state.myAIState);
        Assert.True(state.isSearching);
        Assert.Equal(100, player.hitPoints);
    }

    [Fact]
    public void HelicopterAttacksThePlayerInRangeWithPooledBulletsAndDies()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 30));
        CubePickupManager cubes = Cubes();
        // The helicopter's auxiliary objects, waypoints, attack point and search waypoint are made
        // under these exact names and in this hierarchy, so each name must stay as written.
        var aux = new GameObject("HelicopterAuxObjects");
        GameObject route = Child(aux, "Waypoints", Vector3.zero);
        Child(route, "Waypoint1", new Vector3(50, 0, 0));
        Child(route, "Waypoint2", new Vector3(-50, 0, 0));
        Child(aux, "EightAttackPoint1", new Vector3(10, 0, 30));
        Child(Child(aux, "SearchingWaypointsParent", Vector3.zero), "SearchingWaypoint1", new Vector3(0, 0, -50));
        new GameObject("AuxiliarParentObject");
        new GameObject("GhostObject");

        var heli = new GameObject("NPC-Helicopter");
        heli.SetActive(false);
        heli.AddComponent<NavMeshAgent>();
        heli.AddComponent<AudioSource>();
        GameObject turret = Child(heli, "TurretPoint", new Vector3(0, -1, 2));
        GameObject gun = Child(turret, "TurretGun", Vector3.zero);
        GameObject muzzle = Child(gun, "Muzzle", new Vector3(0, 0, 0.5f));
        Child(heli, "BombInstantiator1", Vector3.down);
        Child(heli, "BombInstantiator2", Vector3.down);
        GameObject body = Child(heli, "Body", Vector3.zero);

        Set(heli.AddComponent<HelicopterSoundManager>(), "fxAudioSource", heli.GetComponent<AudioSource>());
        Set(heli.AddComponent<HelicopterAnimations>(), "helicopterTransform", body.transform);
        Set(heli.AddComponent<HelicopterDamage>(), "helicopterSkinnedRenderer", Painted<SkinnedMeshRenderer>(body),
            "turretSkinnedRenderer", Painted<SkinnedMeshRenderer>(gun));
        Set(heli.AddComponent<BulletPooling>(), "bulletPrefab", Bullet());
        // A LayerMask of -1 has every bit set, so the chase, attack and search checks consider all
        // layers.
        Set(heli.AddComponent<HelicopterChase>(), "layerMask", (LayerMask)(-1));
        Set(heli.AddComponent<HelicopterAttack>(), "layerMask", (LayerMask)(-1), "turretPointTransform", turret.transform,
            "turretGunTransform", gun.transform, "bulletInstantiationTransform", muzzle.transform);
        heli.AddComponent<HelicopterSecondaryAttack>();
        Set(heli.AddComponent<HelicopterSearch>(), "layerMask", (LayerMask)(-1));
        heli.AddComponent<HelicopterMovement>();
        HelicopterStatesController states = heli.AddComponent<HelicopterStatesController>();
        // The object is activated first, then InitializeObjects and SetupHelicopter run in that
        // order, after all components exist and Awake has run.
        heli.SetActive(true);
        states.InitializeObjects();
        states.SetupHelicopter();

        Engine.Run(180);
        Assert.True(player.hitPoints < 100);

        body.AddComponent<BoxCollider>();
        // One shot of 1000 damage and a single frame must destroy the helicopter object and leave
        // cubes behind.
        Shoot(body, 1000);
        Engine.Step();
        Assert.True(heli == null);
        Assert.True(ActiveCubes(cubes) > 0);
        NoErrors();
    }

    // The flying enemy on the ground at the origin, facing +z, with its bullet pool.
    static GameObject Flyer(FPSPlayer player, CubePickupManager cubes)
    {
        var flyer = new GameObject("NPC-Helicopter");
        flyer.SetActive(false);
        flyer.AddComponent<AudioSource>();
        // The turret hangs one unit below and one ahead, with the muzzle half a unit in front of
        // it. Rounds start ahead of and below the body.
        GameObject turret = Child(flyer, "Turret", new Vector3(0, -1, 1));
        GameObject muzzle = Child(turret, "Muzzle", new Vector3(0, 0, 0.5f));
        GameObject body = Child(flyer, "Body", Vector3.zero);

        Set(flyer.AddComponent<HelicopterSoundManager>(), "fxAudioSource", flyer.GetComponent<AudioSource>());
        Set(flyer.AddComponent<FlyingObjectAnimations>(), "helicopterTransform", body.transform);
        Set(flyer.AddComponent<BulletPooling>(), "bulletPrefab", Bullet());
        Set(flyer.AddComponent<FlyingObjectDamaged>(), "health", 100f, "damageValue", 1,
            "vehicleRenderers", new List<MeshRenderer> { Painted<MeshRenderer>(body) }, "vehicleSkinRenderers", new List<SkinnedMeshRenderer>());
        // A listener range of 50 and an attack range of 30 split distances into heard but out of
        // reach (30 to 50) and attackable (under 30). Three bullets per burst at 0.2 apart, with a
        // 1 second fire rate.
        Set(flyer.AddComponent<FlyingObjectAttack>(), "listenerRange", 50f, "attackRange", 30f, "rangeToSearch", 2f,
            "turrenGunTransform", turret.transform, "bulletInstantiationTransform", muzzle.transform, "layerMask", (LayerMask)(-1),
            "minmumTurretRotation", -90f, "maximumTurretRotation", 90f, "numberOfBulletsPerFire", 3f, "fireRate", 1f,
            "bulletRate", 0.2f, "ghostObject", new GameObject("Ghost").transform);
        // A take-off distance limit of 5 is why the take-off test expects a height of at least 5.
        // A movement speed of 5 sets the chase rate checked below.
        Set(flyer.AddComponent<FlyingMovementController>(), "takeOffSpeed", 5f, "takeOffDistanceLimit", 5f, "movementSpeed", 5f,
            "rotationSpeed", 2f, "waypointsList", new List<GameObject> { new GameObject("Waypoint") },
            "searchingWaypointsList", new List<GameObject> { Child(flyer, "SearchPoint", new Vector3(0, 0, 10)) },
            "searchingWaypointsParent", new GameObject("SearchParent").transform, "pointToStartDetection", flyer.transform,
            "playerTransform", player.transform, "followObject", Child(flyer, "Follow", Vector3.forward).transform);
        // One cube is dropped on death. The waits of 1, 1, 5 and 10 seconds pace chasing,
        // searching, giving up and switching attack patterns, and tests can override them after
        // creation.
        Set(flyer.AddComponent<FlyingObjectStatesController>(), "cubeManager", cubes, "numberOfCubes", 1,
            "secondsToWaitForChase", 1f, "secondsToWaitForSearching", 1f, "secondsToStopSearching", 5f, "secondsToChangeAttack", 10f);
        flyer.SetActive(true);
        return flyer;
    }

    [Fact]
    public void FlyingObjectTakesOffShootsThePlayerInRangeAndDies()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 20));
        CubePickupManager cubes = Cubes();
        GameObject flyer = Flyer(player, cubes);
        GameObject body = flyer.transform.Find("Body").gameObject;

        Engine.Run(240);
        // Take-off must have reached the 5 unit limit, and the player 20 units away, inside the 30
        // unit attack range, must have lost hit points.
        Assert.True(flyer.transform.position.y >= 5);
        Assert.True(player.hitPoints < 100);

        body.AddComponent<BoxCollider>();
        Shoot(body, 100);
        Engine.Step();
        Assert.True(flyer == null);
        Assert.True(ActiveCubes(cubes) > 0);
        NoErrors();
    }

    // The rounds that leave the pool over the given frames.
    static int Shots(int frames)
    {
        // Compares the set of active rounds each frame with the previous frame's set and counts
        // only the new ones. A round active for several frames counts once; a round that leaves
        // and comes back after at least a frame counts again.
        int shots = 0;
        var flying = new HashSet<HelicopterBullet>();
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
            // FindObjectsOfType returns only active objects, so rounds waiting in the pool are not
            // seen.
            var now = new HashSet<HelicopterBullet>(Object.FindObjectsOfType<HelicopterBullet>());
            shots += now.Count(b => !flying.Contains(b));
            flying = now;
        }
        return shots;
    }

    // A wall along z at x = 4, for the player to step behind.
    static void Wall()
    {
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(4, 2.5f, 30);
        // Centred at (4, 2.5, 30) with size 0.5 by 7 by 40, the wall spans x 3.75 to 4.25, y −1 to
        // 6 and z 10 to 50. A player at x = 6 is hidden from a flyer near x = 0.
        wall.AddComponent<BoxCollider>().size = new Vector3(0.5f, 7, 40);
    }

    [Fact]
    public void FlyingObjectChasesAHeardPlayerAtItsFlyingSpeed()
    {
        // At 45 units the player is inside the 50 listener range but outside the 30 attack range,
        // so the flyer is expected to chase.
        FPSPlayer player = Player(new Vector3(0, 0, 45));
        GameObject flyer = Flyer(player, Cubes());
        Engine.Run(70);

        float z = flyer.transform.position.z;
        Engine.Run(60);
        // With a movement speed of 5, a gain of 4.5 to 5.5 on z over 60 frames means about 5 units
        // per second at the engine's frame rate.
        Assert.InRange(flyer.transform.position.z - z, 4.5f, 5.5f);
    }

    [Fact]
    public void FlyingObjectThatLosesTheChasedPlayerSearchesWithoutChasing()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 45));
        GameObject flyer = Flyer(player, Cubes());
        Wall();
        // Steps until the flyer is within 30.5 of the player, just inside attack range, or 600
        // frames pass. The next phase then starts from a known distance.
        for (int i = 0; i < 600 && Vector3.Distance(flyer.transform.position, player.transform.position) > 30.5f; i++)
        {
            Engine.Step();
        }

        // Moving to (6, 0, 42) puts the wall between the flyer and the player. After 60 frames the
        // distance may shrink by no more than 1, so searching does not close in.
        player.transform.position = new Vector3(6, 0, 42);
        Engine.Run(70);
        float distance = Vector3.Distance(flyer.transform.position, player.transform.position);
        Engine.Run(60);
        Assert.True(Vector3.Distance(flyer.transform.position, player.transform.position) > distance - 1f);
    }

    [Fact]
    public void FlyingObjectAttacksAgainAfterASearchThatEndedItsFigureEight()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 20));
        GameObject flyer = Flyer(player, Cubes());
        // Shorter switch and search waits make the figure-eight end and the search start within
        // the run lengths used below.
        Set(flyer.GetComponent<FlyingObjectStatesController>(), "secondsToChangeAttack", 3f, "secondsToWaitForSearching", 4f);
        Wall();
        Engine.Run(90);

        // The player hides behind the wall at (6, 0, 17) for 270 frames, then returns to open
        // ground at z = 20. Hit points must drop within the next 240 frames.
        player.transform.position = new Vector3(6, 0, 17);
        Engine.Run(270);
        player.transform.position = new Vector3(0, 0, 20);
        float hitPoints = player.hitPoints;
        Engine.Run(240);
        Assert.True(player.hitPoints < hitPoints);
    }

    [Fact]
    public void FlyingObjectFiresInsideItsFigureEightWindow()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 20));
        GameObject flyer = Flyer(player, Cubes());
        Set(flyer.GetComponent<FlyingObjectStatesController>(), "secondsToChangeAttack", 6f);
        // With zero bullets per normal burst, any rounds counted by Shots must come from the
        // one-per-burst figure-eight setting.
        Set(flyer.GetComponent<FlyingObjectAttack>(), "numberOfBulletsPerFire", 0f, "numberOfBulletsPerFireForEight", 1f);
        // Together with the 6 second switch time, these speeds and the x threshold bound where on
        // the figure-eight firing is allowed. 780 frames must yield at least 3 rounds.
        Set(flyer.GetComponent<FlyingMovementController>(), "eightMovementSpeed", 3f, "minorXValueForShoot", 0.25f);

        Assert.True(Shots(780) >= 3);
    }

    [Fact]
    public void FlyingObjectStoppedWhileClimbingOverAWallStopsRising()
    {
        // The player is 100 units behind, so the flyer heads for the waypoint moved to (0, 5,
        // 100), not for the player.
        FPSPlayer player = Player(new Vector3(0, 0, -100));
        GameObject flyer = Flyer(player, Cubes());
        FlyingMovementController movement = flyer.GetComponent<FlyingMovementController>();
        Set(movement, "rangeToDetect", 10f, "obstaclesLayerMask", (LayerMask)(-1));
        GameObject.Find("Waypoint").transform.position = new Vector3(0, 5, 100);
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 8);
        // The wall at z = 8 spans y −50 to 50 and sits within the 10 unit detection range. After
        // 90 frames the flyer should be climbing above 5.5 to clear it.
        wall.AddComponent<BoxCollider>().size = new Vector3(20, 100, 1);
        Engine.Run(90);
        float height = flyer.transform.position.y;
        Assert.True(height > 5.5f);

        movement.StopEverything();
        Engine.Run(60);
        // After StopEverything the height may not change by more than three decimal places over 60
        // frames.
        Assert.Equal(height, flyer.transform.position.y, 3);
    }

    // The helicopter's pool, with one round in it.
    static BulletPooling Pool()
    {
        var heli = new GameObject("NPC-Helicopter");
        heli.SetActive(false);
        heli.AddComponent<AudioSource>();
        Set(heli.AddComponent<HelicopterSoundManager>(), "fxAudioSource", heli.GetComponent<AudioSource>());
        BulletPooling pool = heli.AddComponent<BulletPooling>();
        // A pool of exactly one round, so every GetBullet call either returns that round or
        // nothing.
        Set(pool, "bulletPrefab", Bullet(), "numberOfBullets", 1);
        heli.SetActive(true);
        return pool;
    }

    [Fact]
    public void HelicopterBulletFliesAtItsSpeed()
    {
        Player(new Vector3(0, 0, 100));
        BulletPooling pool = Pool();
        // One step lets the pool start up and fill before a round is asked for.
        Engine.Step();

        GameObject bullet = pool.GetBullet();
        bullet.SetActive(true);
        Engine.Run(30);
        // At a speed of 20, 30 frames should carry the round about 10 units along +z. This matches
        // 60 frames to a second, as in the chase test.
        Assert.InRange(bullet.transform.position.z, 9.5f, 10.5f);
    }

    [Fact]
    public void ReusedHelicopterBulletHitsTheNextEnemyToo()
    {
        Player(new Vector3(0, 0, 100));
        BulletPooling pool = Pool();
        // Both passes draw from the one-round pool, so the second pass reuses the round from the
        // first. Each pass uses a trigger collider on a new enemy at the origin, and that enemy
        // must be dead after one frame.
        for (int i = 0; i < 2; i++)
        {
            var enemy = new GameObject("Enemy");
            enemy.tag = "Enemy";
            enemy.AddComponent<BoxCollider>().isTrigger = true;
            Stats stats = enemy.AddComponent<Stats>();
            stats.maxHealth = 50;
            GameObject bullet = pool.GetBullet();
            bullet.transform.position = Vector3.zero;
            bullet.SetActive(true);
            Engine.Step();
            Assert.False(stats.Alive);

            // 240 frames outlast the 3 seconds set as secondsForDestroy in Bullet, so the round is
            // free for the next pass.
            Engine.Run(240);
        }
    }

    [Fact]
    public void HelicopterHitAgainAsItDiesSplitsIntoCubesOnce()
    {
        Player(new Vector3(0, 0, 30));
        CubePickupManager cubes = Cubes();
        var heli = new GameObject("NPC-Helicopter");
        HelicopterDamage damage = heli.AddComponent<HelicopterDamage>();
        Set(damage, "helicopterSkinnedRenderer", Painted<SkinnedMeshRenderer>(Child(heli, "Body", Vector3.zero)),
            "turretSkinnedRenderer", Painted<SkinnedMeshRenderer>(Child(heli, "TurretGun", Vector3.zero)));
        damage.SetUpHelicopterDamage();
        Engine.Step();

        // The first 1000 damage drops one set of cubes. A second hit while dying must leave the
        // active cube count unchanged.
        damage.ApplyDamage(1000);
        int cubesOfOneSet = ActiveCubes(cubes);
        damage.ApplyDamage(1000);
        Assert.Equal(cubesOfOneSet, ActiveCubes(cubes));
    }

    [Fact]
    public void SpiderBotChasesThePlayerJumpsAndExplodes()
    {
        // Starting 3.5 units apart, the bot must close to under 2.5 in 60 frames without hurting
        // the player. Then the 30 explosive damage lands, the model hides, and the object is
        // destroyed, each step 30 to 40 frames apart.
        FPSPlayer player = Player(new Vector3(0, 0, 3.5f));
        new GameObject("Points").AddComponent<PointSystemManager>();
        var spider = new GameObject("SpiderBot");
        spider.SetActive(false);
        GameObject model = Child(spider, "Model", Vector3.zero);
        spider.AddComponent<NavMeshAgent>();
        spider.AddComponent<Animator>();
        spider.AddComponent<ExplosiveObject>().damage = 30;
        spider.AddComponent<Stats>().maxHealth = 10;
        spider.AddComponent<SpiderbotController>();
        spider.SetActive(true);

        Engine.Run(60);
        Assert.True(Vector3.Distance(spider.transform.position, player.transform.position) < 2.5f);
        Assert.Equal(100, player.hitPoints);

        Engine.Run(40);
        Assert.Equal(70, player.hitPoints);
        Assert.True(model.activeSelf);

        Engine.Run(30);
        Assert.False(model.activeSelf);

        Engine.Run(30);
        Assert.True(spider == null);
        NoErrors();
    }

    [Fact]
    public void ExplosionSparesWhatIsOutsideItsRadius()
    {
        FPSPlayer player = Player(new Vector3(0, 0, 6));
        // The barrel keeps its default ExplosiveObject settings. The object 2 units away must go
        // from 100 to 50 health, and the player 6 units away must take nothing.
        var barrel = new GameObject("Barrel").AddComponent<ExplosiveObject>();
        var near = new GameObject("Near");
        near.transform.position = new Vector3(0, 0, 2);
        Stats stats = near.AddComponent<Stats>();
        stats.maxHealth = 100;
        Engine.Step();

        barrel.Explode();
        Assert.Equal(100, player.hitPoints);
        Assert.Equal(50, stats.Health);
    }

    [Fact]
    public void BulletPoolHandsOutIdleBulletsUntilNoneIsLeft()
    {
        var go = new GameObject("Pool");
        // Kept inactive until both fields are set, so the pool builds its two rounds from the
        // Bullet template.
        go.SetActive(false);
        BulletPooling pool = go.AddComponent<BulletPooling>();
        Set(pool, "bulletPrefab", Bullet(), "numberOfBullets", 2);
        go.SetActive(true);

        GameObject first = pool.GetBullet();
        first.SetActive(true);
        GameObject second = pool.GetBullet();
        second.SetActive(true);
        Assert.NotSame(first, second);
        // Both rounds are active, so the pool has nothing idle left and returns null. GetBomb is
        // null too, because no bomb was configured.
        Assert.Null(pool.GetBullet());
        Assert.Null(pool.GetBomb());

        first.SetActive(false);
        // Deactivating a round returns it to the pool, and the same object is handed out again.
        Assert.Same(first, pool.GetBullet());
    }

    [Fact]
    public void EnemyManagerListsTheLiveEnemiesUnderItAndGivesThemTheCubeDrop()
    {
        Player(new Vector3(0, 0, 100));
        CubePickupManager cubes = Cubes();
        var go = new GameObject("Enemies");
        EnemyManager manager = go.AddComponent<EnemyManager>();
        Enemy first = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        Enemy second = Soldier(Vector3.right * 3, Enemy.Type.Humanoid);
        // Only the first soldier gets a painted renderer, and its death must still produce cubes.
        Painted<MeshRenderer>(first.gameObject);
        first.transform.SetParent(go.transform);
        second.transform.SetParent(go.transform);
        Engine.Step();
        Assert.Equal(2, manager.Enemies.Length);
        // Finding the manager through Locator after one frame shows it registers itself on
        // startup.
        Assert.Same(manager, Locator.Get<EnemyManager>());

        first.stats.Damage(first.stats.Health, Vector3.forward, Vector3.zero);
        Engine.Run(3);
        // FindEnemies rebuilds the list, so the destroyed first soldier drops out and only the
        // second remains.
        manager.FindEnemies();
        Assert.Equal(new[] { second }, manager.Enemies);
        Assert.True(ActiveCubes(cubes) > 0);
        NoErrors();
    }

    [Fact]
    public void EnemyWithAnUntexturedBodyStillDropsItsCubes()
    {
        Player(new Vector3(0, 0, 100));
        CubePickupManager cubes = Cubes();
        var go = new GameObject("Enemies");
        go.AddComponent<EnemyManager>();
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        // A material built from a null shader stands for an untextured body. The death must still
        // drop exactly 10 cubes and log no errors.
        enemy.gameObject.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        enemy.transform.SetParent(go.transform);
        Engine.Step();

        enemy.stats.Damage(enemy.stats.Health, Vector3.forward, Vector3.zero);
        Engine.Run(3);
        Assert.Equal(10, ActiveCubes(cubes));
        NoErrors();
    }

    // Hardcore at its top step (1.4 with steps of 0.1); the step drops after the second death.
    [Fact]
    public void PlayersDeathRescalesTheEnemiesOnlyWhenTheDifficultyDrops()
    {
        DynamicDifficultyManager difficulty = Dormant<DynamicDifficultyManager>("DynamicDifficulty");
        difficulty.m_Increment = 0.1f;
        difficulty.m_TimesToDieToLower = 2;
        difficulty.gameObject.SetActive(true);
        difficulty.DifficultySelected(2);
        difficulty.IncrementDifficulty();
        Player(new Vector3(0, 0, 100));
        var go = new GameObject("Enemies");
        go.AddComponent<EnemyManager>();
        Enemy enemy = Soldier(Vector3.zero, Enemy.Type.Humanoid);
        enemy.transform.SetParent(go.transform);
        Engine.Step();
        // Health 70 is maxHealth 50 scaled by the top Hardcore step of 1.4.
        Assert.Equal(70f, enemy.stats.Health, 3);

        difficulty.IncrementDeath();
        // One death is below m_TimesToDieToLower of 2, so the difficulty and the enemy's health
        // stay put.
        Assert.Equal(70f, enemy.stats.Health, 3);

        difficulty.IncrementDeath();
        // The second death lowers the step by 0.1 to 1.3, and 50 × 1.3 gives 65.
        Assert.Equal(65f, enemy.stats.Health, 3);
        NoErrors();
    }

    [Fact]
    public void SpinProxyCarriesTheSpinSpeed()
    {
        Spin spin = new GameObject("Fan").AddComponent<Spin>();
        spin.speed = 90;
        Spin copy = new GameObject("Copy").AddComponent<Spin>();

        var proxy = new SpinProxy();
        // The speed goes through a SpinProxy, not straight from one component to the other. After
        // 60 frames at 90 degrees per second the copy should have turned about 90 degrees around
        // y.
        proxy.CopyComponentValuesIntoProxy(spin);
        proxy.PasteProxyValuesIntoComponent(copy);
        Engine.Run(60);

        Assert.Equal(90, copy.speed);
        Assert.True(Mathf.Abs(copy.transform.eulerAngles.y - 90) < 1);
    }

    [Fact]
    public void ComicShowsItsPagesInTurnThenLoadsTheFirstLevel()
    {
        // Engine.Start runs before anything is built, so the UI and comic start up in a running
        // engine.
        Engine.Start();
        var ui = new GameObject("UI");
        ui.SetActive(false);
        // The Loader child is assigned while the UI is inactive, so UIManager has it when it
        // wakes.
        ui.AddComponent<UIManager>().Loader = Child(ui, "Loader", Vector3.zero).AddComponent<Loader>();
        ui.SetActive(true);
        var comic = new GameObject("Comic");
        comic.SetActive(false);
        ComicController controller = comic.AddComponent<ComicController>();
        controller.m_Music = comic.AddComponent<AudioSource>();
        controller.m_TimeBetweenSlides = 1;
        // Empty texts and comic arrays leave only the two pages in m_ComicImages to show.
        controller.texts = new string[0];
        controller.m_Comics = new GameObject[0];
        GameObject first = Child(comic, "Page1", Vector3.zero);
        GameObject second = Child(comic, "Page2", Vector3.zero);
        GameObject panel = Child(second, "Panel", Vector3.zero);
        panel.SetActive(false);
        controller.m_ComicImages = new[] { first, second };
        comic.SetActive(true);

        Engine.Step();
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);

        Engine.Run(60);
        // With one second between slides, 60 frames bring the second page, and its panel that
        // started hidden is shown with it.
        Assert.True(second.activeSelf);
        Assert.True(panel.activeSelf);

        Engine.Run(70);
        // Another 70 frames move past the last page: the scene name becomes Level1 and the comic
        // object is destroyed.
        Assert.Equal("Level1", SceneManagement.Name);
        Assert.True(comic == null);
    }

    [Fact]
    public void CharacterTurnsRestlessAfterIdlingLongEnough()
    {
        var go = new GameObject("Character");
        Animator animator = go.AddComponent<Animator>();
        // A restless time of 1 second: false after 30 frames of Idle, true once 70 frames have
        // passed in all.
        go.AddComponent<PlayerCharacterController>().timeTillRestless = 1;
        animator.Play("Idle");

        Engine.Run(30);
        Assert.False(animator.GetBool("IsRestless"));

        Engine.Run(40);
        Assert.True(animator.GetBool("IsRestless"));
        NoErrors();
    }
}
