using UnityEngine;

/// <summary>
/// Keeps the list of live enemies under its object (the horde spawner parents new enemies here) and
/// gives them the scene's cube manager for their death drops.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    private Enemy[] enemies = new Enemy[0];
    private CubePickupManager cubeManager;

    public Enemy[] Enemies
    {
        get { return enemies; }
    }

    void Awake()
    {
        Locator.Add(this, true);
    }

    void Start()
    {
        FindCubeManager();
        FindEnemies();
        SetEnemies();
    }

    public void FindCubeManager()
    {
        cubeManager = Locator.Get<CubePickupManager>();
    }

    /// <summary>
    /// Rebuilds the list from the active enemies under this object; destroyed ones drop out.
    /// </summary>
    public void FindEnemies()
    {
        enemies = GetComponentsInChildren<Enemy>();
    }

    public void SetEnemies()
    {
        foreach (Enemy enemy in enemies)
        {
            enemy.cubeManager = cubeManager;
        }
    }
}
