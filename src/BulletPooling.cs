using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ready-made bullets, bombs and explosions for the helicopter and the flying enemy, made inactive
/// at Awake. A getter hands out an inactive one (null when all are in use); the caller activates
/// it, and deactivating it gives it back.
/// </summary>
public class BulletPooling : MonoBehaviour
{
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private int numberOfBullets = 20;
    [SerializeField] private GameObject bombPrefab;
    [SerializeField] private int numberOfBombs = 6;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private int numberOfExplosions = 6;

    private List<GameObject> bullets;
    private List<GameObject> bombs;
    private List<GameObject> explosions;

    void Awake()
    {
        bullets = Fill(bulletPrefab, numberOfBullets);
        bombs = Fill(bombPrefab, numberOfBombs);
        explosions = Fill(explosionPrefab, numberOfExplosions);
    }

    private List<GameObject> Fill(GameObject prefab, int amount)
    {
        List<GameObject> pool = new List<GameObject>();

        for (int i = 0; prefab && i < amount; i++)
        {
            GameObject item = Instantiate(prefab);
            item.SetActive(false);
            pool.Add(item);
        }

        return pool;
    }

    private GameObject Take(List<GameObject> pool)
    {
        foreach (GameObject item in pool)
        {
            if (item && !item.activeSelf)
            {
                return item;
            }
        }

        return null;
    }

    public GameObject GetBullet()
    {
        return Take(bullets);
    }

    public GameObject GetBomb()
    {
        return Take(bombs);
    }

    public GameObject GetExplosion()
    {
        return Take(explosions);
    }
}
