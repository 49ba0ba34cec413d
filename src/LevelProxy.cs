/*
 * Records a level's contents as proxy groups and rebuilds them in a scene. CollectData scans the
 * open scene: enemies by tag, pickups and ragdolls by component type, and the player's position.
 * AddDataToScene first deletes tagged enemies, then places each group. If an EnemyManager type
 * exists, it attaches one by reflection to the parent returned by the enemy placement. Barrels and
 * spider bots both come from ExplosiveObject components and are split by one shared test.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class LevelProxy
{
	public int levelNumber;
	public GameObjectProxyGroup enemies;
	public GameObjectProxyGroup healthPickups;
	public GameObjectProxyGroup weaponPickups;
	public GameObjectProxyGroup ammoPickups;
	public GameObjectProxyGroup explosiveBarrels;
	public GameObjectProxyGroup spiderBots;
	public GameObjectProxyGroup ragdolls;
	public GameObjectProxy playerPosition;

	public LevelProxy() { }

	public LevelProxy(int levelNumber)
	{
		this.levelNumber = levelNumber;
	}

	public void CollectData()
	{
		AddDisabledObjectsToScene();
		// FindGameObjectsWithTag only returns active objects, so inactive enemies are not
		// recorded.
		enemies = new GameObjectProxyGroup(GameObject.FindGameObjectsWithTag("Enemy"));
		healthPickups = this.AllItemsOfType<HealthPickup>();
		weaponPickups = this.AllItemsOfType<WeaponPickupC17>();
		ammoPickups = this.AllItemsOfType<AmmoPickupC17>();
		explosiveBarrels = AllExplosiveBarrels();
		spiderBots = AllSpiderBots();
		ragdolls = this.AllItemsOfType<RemoveBody>();
		playerPosition = GetPlayerPosition();
	}

	public void AddDataToScene()
	{
		AddDisabledObjectsToScene();

		// Delete placed Enemies before adding any new ones
		DeleteGameObjects(GameObject.FindGameObjectsWithTag("Enemy"));

		// The enemy and pickup groups are used without null checks, so they must already be set by
		// CollectData or by whatever filled this object. The enemy placement result is kept
		// because its parent receives the EnemyManager.
		var results = enemies.PlaceInScene("Enemies", false);
		healthPickups.PlaceInScene("Health Pickups", false);
		weaponPickups.PlaceInScene("Weapon Pickups", false);
		ammoPickups.PlaceInScene("Ammo Pickups", false);
		if (explosiveBarrels != null)
			explosiveBarrels.PlaceInScene("Barrels", false);
		if (spiderBots != null)
			spiderBots.PlaceInScene("Enemies", false);
		if (ragdolls != null)
			ragdolls.PlaceInScene("Ragdolls", false);
		if (playerPosition != null)
			playerPosition.PlaceInScene(null, false);

		// Find and Instatiate the EnemyManager script
		var enemyManagerType = Type.GetType("EnemyManager");
		if (enemyManagerType != null)
		{
			var newEnemyManagerComponent = results.parent.AddComponent(enemyManagerType);
			enemyManagerType.GetMethod("FindCubeManager").Invoke(newEnemyManagerComponent, null);
			enemyManagerType.GetMethod("FindEnemies").Invoke(newEnemyManagerComponent, null);
			enemyManagerType.GetMethod("SetEnemies").Invoke(newEnemyManagerComponent, null);
		}
	}

	void AddDisabledObjectsToScene()
	{
	}

	public virtual AssetReference[] GetAllAssetReferences()
	{
		return enemies.GetAllAssetReferences();
	}

	public HashSet<string> GetPrefabReferences()
	{
		return enemies.GetPrefabReferences();
	}

	/// <summary>
	/// DestroyImmediate removes objects at once, so the old enemies are gone before new ones are
	/// placed later in the same call.
	/// </summary>
	public void DeleteGameObjects(GameObject[] objects)
	{
		foreach (var obj in objects)
		{
			GameObject.DestroyImmediate(obj);
		}
	}

	/// <summary>
	/// FindObjectsOfType returns active components only. A GameObject carrying two T components
	/// appears twice in the result.
	/// </summary>
	public GameObjectProxyGroup AllItemsOfType<T>() where T : MonoBehaviour
	{
		T[] gameItems = GameObject.FindObjectsOfType<T>();
		GameObject[] gameObjects = new GameObject[gameItems.Length];
		for (int i = 0; i < gameItems.Length; i++)
		{
			gameObjects[i] = gameItems[i].gameObject;
		}

		return new GameObjectProxyGroup(gameObjects);
	}

	/// <summary>
	/// An ExplosiveObject counts as a barrel unless it has a CharacterController or NavMeshAgent,
	/// or its name contains "Spider" (case-sensitive). For example, "SpiderBot (1)" with no agent
	/// is not a barrel.
	/// </summary>
	private bool IsExplosiveBarrel(GameObject item)
	{
		bool hasCharacterController = item.GetComponent<CharacterController>() != null;
		bool hasNavAgent = item.GetComponent<UnityEngine.AI.NavMeshAgent>() != null;
		bool isSpiderBot = item.name.Contains("Spider");

		return !(hasCharacterController || hasNavAgent || isSpiderBot);
	}

	public GameObjectProxyGroup AllExplosiveBarrels()
	{
		ExplosiveObject[] gameItems = GameObject.FindObjectsOfType<ExplosiveObject>();
		List<GameObject> gameObjects = new List<GameObject>();
		foreach (var item in gameItems)
		{
			GameObject gameObj = item.gameObject;
			if (IsExplosiveBarrel(gameObj))
			{
				gameObjects.Add(gameObj);
			}
		}

		return new GameObjectProxyGroup(gameObjects.ToArray());
	}

	/// <summary>
	/// This is the exact complement of AllExplosiveBarrels, so every ExplosiveObject lands in
	/// exactly one of the two groups.
	/// </summary>
	public GameObjectProxyGroup AllSpiderBots()
	{
		ExplosiveObject[] gameItems = GameObject.FindObjectsOfType<ExplosiveObject>();
		List<GameObject> gameObjects = new List<GameObject>();
		foreach (var item in gameItems)
		{
			GameObject gameObj = item.gameObject;
			if (!IsExplosiveBarrel(gameObj))
			{
				gameObjects.Add(gameObj);
			}
		}

		return new GameObjectProxyGroup(gameObjects.ToArray());
	}

	public GameObjectProxy GetPlayerPosition()
	{
		// The player is taken to be the parent of the PlayerWeapons object. If either is missing,
		// this returns null, which AddDataToScene skips.
		PlayerWeapons playerWeapons = GameObject.FindObjectOfType<PlayerWeapons>();
		if (playerWeapons != null) {
			Transform player = playerWeapons.transform.parent;
			if (player != null) {
				return new GameObjectProxy(player.gameObject);
			}
		}

		Debug.LogWarning("Could not find player in scene");
		return null;
	}

}
