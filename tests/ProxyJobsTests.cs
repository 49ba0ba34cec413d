/*
 * Checks the JSON proxies that snapshot scene objects and rebuild them. Most tests build enemies
 * or pickups, attach an integration-check component with its subject and target, step the engine,
 * and read the verdict from the "Integration test" lines captured in Debug.messages. Other tests
 * use the proxies directly: they serialise with LitJson's JsonMapper and type hinting, read the
 * JSON back, and compare the rebuilt objects or proxies. Converter tests turn a proxy of an older
 * object into one shaped after a newer prefab.
 */
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;
using static TestScene;

public class ProxyJobsTests
{
    public ProxyJobsTests()
    {
        Engine.Reset();
    }

    static bool Reported(string outcome)
    {
        // Scans every captured log line for the phrase the checks print. For example,
        // Reported("passed") looks for "Integration test passed".
        return Debug.messages.Exists(m => m.Contains("Integration test " + outcome));
    }

    // An older-style enemy as a level holds it: tagged, with its AI tuning, damage and controller.
    static GameObject Enemy(string name, Vector3 at, float runSpeed)
    {
        // A difficulty manager is added only while DynamicDifficultyManager.Instance is null,
        // before the AI component is added.
        if (DynamicDifficultyManager.Instance == null)
        {
            new GameObject("Difficulty").AddComponent<DynamicDifficultyManager>();
        }
        var go = new GameObject(name);
        go.tag = "Enemy";
        go.transform.position = at;
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        AI ai = go.AddComponent<AI>();
        ai.runSpeed = runSpeed;
        ai.doPatrol = false;
        CharacterDamage damage = go.AddComponent<CharacterDamage>();
        damage.hitPoints = 70;
        damage.removeBody = true;
        // runSpeed, doPatrol, removeBody and this radius are the values the copy test reads back
        // from the target.
        go.AddComponent<CharacterController>().radius = 0.7f;
        return go;
    }

    static GameObject Pickup(string name, Vector3 at, float health)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<HealthPickup>().healthToAdd = health;
        return go;
    }

    [Theory]
    [InlineData("enemy")]
    [InlineData("pickup")]
    [InlineData("transform")]
    public void CopyGameObjectUsingJSON_copies_an_object_onto_the_target(string kind)
    {
        GameObject subject;
        if (kind == "enemy")
            subject = Enemy("Soldier", new Vector3(3, 0, 4), 9f);
        else if (kind == "pickup")
            subject = Pickup("Medkit", new Vector3(-2, 1, 0), 40f);
        else
        {
            subject = new GameObject("Marker");
            subject.transform.localPosition = new Vector3(1, 2, 3);
            subject.transform.localRotation = Quaternion.Euler(10, 20, 30);
            subject.transform.localScale = new Vector3(2, 2, 2);
        }
        // The subject gets a step before the check exists, so its components have started before
        // anything copies them.
        Engine.Step();
        var target = new GameObject("Target");
        var check = new GameObject("Check").AddComponent<CopyGameObjectUsingJSON>();
        check.subject = subject;
        check.target = target;
        // The check runs on this step and writes its verdict to the log.
        Engine.Step();

        Assert.True(Reported("passed"));
        NoErrors();
        Assert.Equal(subject.tag, target.tag);
        // Unity's Vector3 == compares within a small tolerance, so tiny float error from the JSON
        // round trip cannot fail it.
        Assert.True(target.transform.localPosition == subject.transform.localPosition);
        if (kind == "enemy")
        {
            Assert.Equal(9f, target.GetComponent<AI>().runSpeed);
            Assert.False(target.GetComponent<AI>().doPatrol);
            Assert.True(target.GetComponent<CharacterDamage>().removeBody);
            Assert.Equal(0.7f, target.GetComponent<CharacterController>().radius);
        }
        if (kind == "pickup")
            Assert.Equal(40f, target.GetComponent<HealthPickup>().healthToAdd);
    }

    // The target stays under its turned and scaled parent and takes the subject's local values.
    [Fact]
    public void CopyGameObjectUsingJSON_gives_a_target_under_a_parent_the_subject_s_local_values()
    {
        var subject = new GameObject("Marker");
        subject.transform.localPosition = new Vector3(1, 2, 3);
        subject.transform.localRotation = Quaternion.Euler(10, 20, 30);
        subject.transform.localScale = new Vector3(2, 2, 2);
        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10, 0, 0);
        parent.transform.rotation = Quaternion.Euler(0, 45, 0);
        // Turning, moving and scaling the parent makes the target's world values differ from the
        // subject's, so only the local values can match.
        parent.transform.localScale = new Vector3(3, 3, 3);
        GameObject target = Child(parent, "Target");
        var check = new GameObject("Check").AddComponent<CopyGameObjectUsingJSON>();
        check.subject = subject;
        check.target = target;
        Engine.Step();

        Assert.Same(parent.transform, target.transform.parent);
        Assert.Equal(subject.transform.localPosition, target.transform.localPosition);
        Assert.Equal(subject.transform.localRotation, target.transform.localRotation);
        Assert.Equal(subject.transform.localScale, target.transform.localScale);
    }

    [Fact]
    public void CopyGameObjectUsingJSON_fails_when_the_target_keeps_a_component_the_subject_lacks()
    {
        GameObject subject = Pickup("Medkit", Vector3.zero, 40f);
        GameObject target = Pickup("Target", Vector3.one, 10f);
        // Spin exists only on the target. That extra component must make the check report failure
        // and never pass.
        target.AddComponent<Spin>();
        var check = new GameObject("Check").AddComponent<CopyGameObjectUsingJSON>();
        check.subject = subject;
        check.target = target;
        Engine.Step();

        Assert.True(Reported("failed"));
        Assert.False(Reported("passed"));
    }

    // Each check compares the scene's objects with JSON saved from the same objects (matching) or
    // from different ones.
    [Theory]
    [InlineData("SerializeGameObject", true)]
    [InlineData("SerializeGameObject", false)]
    [InlineData("SerializeTransform", true)]
    [InlineData("SerializeTransform", false)]
    [InlineData("TestSerializeEnemyGroupProxy", true)]
    [InlineData("TestSerializeEnemyGroupProxy", false)]
    public void Serialize_checks_compare_the_scene_with_saved_JSON(string check, bool matching)
    {
        // The two enemies differ in position and run speed, so JSON saved from b cannot match a.
        GameObject a = Enemy("Soldier", new Vector3(1, 0, 1), 9f);
        GameObject b = Enemy("Soldier", new Vector3(5, 0, 1), 7f);
        Engine.Step();
        var host = new GameObject("Check");
        if (check == "SerializeGameObject")
        {
            var c = host.AddComponent<SerializeGameObject>();
            c.testObject = a;
            c.desiredResult = JsonMapper.ToJson(new GameObjectProxy(matching ? a : b), JsonOptions.UseTypeHinting);
        }
        else if (check == "SerializeTransform")
        {
            var c = host.AddComponent<SerializeTransform>();
            a.transform.localScale = new Vector3(1, 2, 1);
            c.testObject = a.transform;
            // The expected JSON matches a at (1,0,1) only when z is 1. The rotation (0, 0.7071, 0,
            // 0.7071) is the 90 degree turn about y that Enemy applies, and the scale comes from
            // the line above.
            c.desiredResult = "{\"position\":{\"x\":1,\"y\":0,\"z\":" + (matching ? "1" : "2") + "}," +
                "\"rotation\":{\"x\":0,\"y\":0.70710677,\"z\":0,\"w\":0.70710677},\"scale\":{\"x\":1,\"y\":2,\"z\":1}}";
        }
        else
        {
            var c = host.AddComponent<TestSerializeEnemyGroupProxy>();
            c.enemies = new[] { a, b };
            // The mismatch case holds the same two enemies in reverse order, so the group
            // comparison depends on order.
            c.desiredResult = JsonMapper.ToJson(new GameObjectProxyGroup(matching ? new[] { a, b } : new[] { b, a }), JsonOptions.UseTypeHinting);
        }
        Engine.Step();

        Assert.Equal(matching, Reported("passed"));
        Assert.Equal(!matching, Reported("failed"));
    }

    [Fact]
    public void TestCloneComponentWithPropertiesProxy_copies_public_values_into_the_destination()
    {
        var source = new GameObject("Source").AddComponent<ComponentWithComplexProperties>();
        source.age = 41;
        source.phoneNumbers = new[] { "555-0100", "555-0199" };
        source.country = new Country();
        source.time = 12.5;
        source.stamp = new System.DateTime(2017, 3, 4, 5, 6, 7);
        Set(source, "m_PrivateValue", 3f);
        var destination = new GameObject("Destination").AddComponent<ComponentWithComplexProperties>();
        var check = new GameObject("Check").AddComponent<TestCloneComponentWithPropertiesProxy>();
        check.sourceObject = source.gameObject;
        check.destinationObject = destination.gameObject;
        check.componentName = "ComponentWithComplexProperties";
        Engine.Step();

        Assert.True(Reported("passed"));
        Assert.Equal(41, destination.age);
        Assert.Equal(source.phoneNumbers, destination.phoneNumbers);
        Assert.NotNull(destination.country);
        Assert.Equal(12.5, destination.time);
        Assert.Equal(source.stamp, destination.stamp);
        // vectors is never set on the source, so the destination must still hold null.
        Assert.Null(destination.vectors);
        // Only public values are copied.
        Assert.Equal(0f, (float)typeof(ComponentWithComplexProperties).GetField("m_PrivateValue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(destination));
    }

    // A transform's world and local values cannot both be pasted into a transform under a moved
    // parent, so the read-back differs from the source.
    [Fact]
    public void TestCloneComponentWithPropertiesProxy_fails_when_the_destination_cannot_take_the_values()
    {
        var source = new GameObject("Source");
        source.transform.position = new Vector3(1, 2, 3);
        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10, 0, 0);
        var destination = new GameObject("Destination");
        destination.transform.SetParent(parent.transform, false);
        var check = new GameObject("Check").AddComponent<TestCloneComponentWithPropertiesProxy>();
        check.sourceObject = source;
        check.destinationObject = destination;
        // Transform is named here by its assembly-qualified name, while the other checks pass a
        // bare class name.
        check.componentName = typeof(Transform).AssemblyQualifiedName;
        Engine.Step();

        Assert.True(Reported("failed"));
    }

    [Fact]
    public void TestCloneGenericComponent_copies_non_public_fields_through_the_named_proxy()
    {
        var source = new GameObject("Source").AddComponent<ComponentWithPrivateProperties>();
        source.publicVar = 5;
        // The protected and private values can only be set through reflection, and the asserts
        // read them back the same way.
        Set(source, "protectedVar", 2.5f);
        Set(source, "privateVar", "secret");
        var destination = new GameObject("Destination").AddComponent<ComponentWithPrivateProperties>();
        var check = new GameObject("Check").AddComponent<TestCloneGenericComponent>();
        check.sourceObject = source.gameObject;
        check.destinationObject = destination.gameObject;
        check.componentName = "ComponentWithPrivateProperties";
        Engine.Step();

        Assert.True(Reported("passed"));
        Assert.Equal(5, destination.publicVar);
        Assert.Equal(2.5f, typeof(ComponentWithPrivateProperties).GetField("protectedVar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(destination));
        Assert.Equal("secret", typeof(ComponentWithPrivateProperties).GetField("privateVar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(destination));
    }

    [Fact]
    public void LevelProxy_collects_a_level_and_places_it_back_from_JSON()
    {
        Enemy("Soldier", new Vector3(1, 0, 2), 9f);
        Enemy("Sniper", new Vector3(4, 0, 8), 3f);
        Pickup("Medkit", new Vector3(0, 1, 5), 40f);
        new GameObject("Barrel").AddComponent<ExplosiveObject>();
        Engine.Step();
        // The level is collected into LevelProxy(3), written to JSON, read back, and rebuilt under
        // parent objects named Enemies, Health Pickups and Barrels.
        var level = new LevelProxy(3);
        level.CollectData();
        string json = JsonMapper.ToJson(level, JsonOptions.UseTypeHinting);

        JsonMapper.ToObject<LevelProxy>(json, JsonOptions.UseTypeHinting).AddDataToScene();

        Transform enemies = GameObject.Find("Enemies").transform;
        Assert.Equal(2, enemies.childCount);
        // Only two Enemy-tagged objects may exist after the rebuild.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(3f, enemies.Find("Sniper").GetComponent<AI>().runSpeed);
        Assert.True(enemies.Find("Sniper").position == new Vector3(4, 0, 8));
        Assert.NotNull(enemies.GetComponent<EnemyManager>());
        Assert.Equal(40f, GameObject.Find("Health Pickups").transform.GetChild(0).GetComponent<HealthPickup>().healthToAdd);
        Assert.Equal(1, GameObject.Find("Barrels").transform.childCount);
        // A second collection from the rebuilt scene must give enemies equal to the first, so the
        // round trip loses nothing the enemy proxies compare.
        var again = new LevelProxy(3);
        again.CollectData();
        Assert.Equal(level.enemies, again.enemies);
        NoErrors();
    }

    [Fact]
    public void Converter_rebuilds_an_old_ammo_pickup_on_the_newer_prefab()
    {
        var old = new GameObject("C10AmmoPickup");
        old.transform.position = new Vector3(2, 0, 6);
        AmmoPickup ammo = old.AddComponent<AmmoPickup>();
        // The old pickup stores its weapon as the int weaponNumber. The converted proxy must carry
        // it as the Katana id, keep 12 rounds rather than the prefab's 1, take the prefab's name
        // and keep the old position.
        ammo.weaponNumber = (int)WeaponID.Katana;
        ammo.ammoToAdd = 12;
        var prefab = new GameObject("C17AmmoPickup");
        prefab.AddComponent<AmmoPickupC17>().ammoToAdd = 1;

        GameObjectProxy converted = Converter.UpdateIfNeeded(new GameObjectProxy(old), prefab);

        var pickup = (AmmoPickupC17Proxy)Assert.Single(converted.components);
        Assert.Equal(WeaponID.Katana, pickup.weaponID);
        Assert.Equal(12, pickup.ammoToAdd);
        Assert.Equal("C17AmmoPickup", converted.name);
        Assert.True(converted.transform.position == new Vector3(2, 0, 6));
        // A proxy made from the prefab itself needs no update, and UpdateIfNeeded returns null for
        // it.
        Assert.Null(Converter.UpdateIfNeeded(new GameObjectProxy(prefab), prefab));
    }

    [Fact]
    public void Converter_rebuilds_a_C16_enemy_on_the_C18_prefab()
    {
        GameObject old = Enemy("C16Enemy", new Vector3(1, 0, 2), 4f);
        GameObject prefab = Enemy("C18Enemy", Vector3.zero, 9f);

        GameObjectProxy converted = Converter.UpdateIfNeeded(new GameObjectProxy(old), prefab);

        Assert.Equal("C18Enemy", converted.name);
        // The converted proxy takes the C18 name but keeps the old enemy's run speed of 4, not the
        // prefab's 9.
        Assert.Equal(4f, ProxyConversion.Find<AIProxy>(converted).runSpeed);
        NoErrors();
    }

    // A level's pickup snapshots searched together, as a list of proxies is.
    [Fact]
    public void Pickup_proxies_are_unequal_to_proxies_of_another_class()
    {
        var weapon = new GameObject("C17WeaponPickup");
        weapon.AddComponent<WeaponPickupC17>().weaponID = WeaponID.Katana;
        ComponentProxy weaponProxy = Assert.Single(new GameObjectProxy(weapon).components);
        ComponentProxy healthProxy = Assert.Single(new GameObjectProxy(Pickup("Medkit", Vector3.zero, 40f)).components);

        // IndexOf compares with Equals, so each proxy must be found only at its own index and
        // never matched by the other class's proxy at index 0.
        Assert.Equal(1, new List<ComponentProxy> { weaponProxy, healthProxy }.IndexOf(healthProxy));
        Assert.Equal(1, new List<ComponentProxy> { healthProxy, weaponProxy }.IndexOf(weaponProxy));
    }

    [Fact]
    public void A_saved_enemy_without_a_dead_replacement_is_unequal_to_one_with_it()
    {
        string json = JsonMapper.ToJson(new GameObjectProxy(Enemy("Soldier", Vector3.zero, 9f)), JsonOptions.UseTypeHinting);
        var without = JsonMapper.ToObject<GameObjectProxy>(json, JsonOptions.UseTypeHinting);
        // The saved enemy carries a null guid. Replacing each "guid":null with a value gives a
        // second copy that must not equal the first.
        var with = JsonMapper.ToObject<GameObjectProxy>(json.Replace("\"guid\":null", "\"guid\":\"5f2a\""), JsonOptions.UseTypeHinting);

        Assert.False(without.Equals(with));
    }
}
