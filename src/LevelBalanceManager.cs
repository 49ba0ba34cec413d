/*
 * Scales a level's pickups, enemies and player speed once at Start by percentages from
 * BalanceCentral. Each value grows by its own percentage of itself, so a zero percentage leaves it
 * unchanged and a negative one lowers it. The arrays come from the inspector or from FindParents,
 * which must run before Start for its results to be balanced.
 */
using UnityEngine;

public class LevelBalanceManager : MonoBehaviour
{
  [SerializeField]
  private AmmoPickupC17[] ammoPickupsC17;
  [SerializeField]
  private EnemyWeapon[] enemiesWeapon;
  [SerializeField]
  private Stats[] enemiesStats;
  [SerializeField]
  private HealthPickup[] healthPickups;
  [SerializeField]
  private FPSRigidBodyWalker ridigBodyWalker;
  private GameObject ammoParent;
  private GameObject enemiesParent;
  private GameObject healthParent;
  private GameObject playerObject;

  private void Start()
  {
    // Without a BalanceCentral instance, the level keeps its authored values.
    if (BalanceCentral.instance == null)
      return;
    this.BalanceAmmo();
    this.BalanceEnemyDamage();
    this.BalanceEnemyHealth();
    this.BalanceHealthPickups();
    this.BalancePlayerSpeed();
  }

  private void BalanceAmmo()
  {
    // Example: ammoToAdd 30 with a percentage of 20 gives 30 / 100f = 0.3, times 20 = 6, so the
    // result is 36. The int cast truncates toward zero, so -15 gives -4.5, cut to -4, for a result
    // of 26.
    for (int index = 0; index < this.ammoPickupsC17.Length; ++index)
      this.ammoPickupsC17[index].ammoToAdd += (int) (BalanceCentral.instance.GetAmmoDrops() * (this.ammoPickupsC17[index].ammoToAdd / 100f));
  }

  private void BalanceEnemyDamage()
  {
    for (int index = 0; index < this.enemiesWeapon.Length; ++index)
      this.enemiesWeapon[index].damage += (int) (BalanceCentral.instance.GetAIDamage() * (this.enemiesWeapon[index].damage / 100f));
  }

  private void BalanceEnemyHealth()
  {
    for (int index = 0; index < this.enemiesStats.Length; ++index)
      this.enemiesStats[index].MaxHealth += (int) (BalanceCentral.instance.GetAIHealthPoints() * (this.enemiesStats[index].MaxHealth / 100f));
  }

  private void BalanceHealthPickups()
  {
    for (int index = 0; index < this.healthPickups.Length; ++index)
      this.healthPickups[index].healthToAdd += (int) (BalanceCentral.instance.GetHealthPacks() * (this.healthPickups[index].healthToAdd / 100f));
  }

  private void BalancePlayerSpeed()
  {
    // Speeds stay float with no truncation, so walkSpeed 4 at 25 becomes 5.
    this.ridigBodyWalker.walkSpeed += BalanceCentral.instance.GetPlayerSpeed() * (this.ridigBodyWalker.walkSpeed / 100f);
    this.ridigBodyWalker.sprintSpeed += BalanceCentral.instance.GetPlayerSpeed() * (this.ridigBodyWalker.sprintSpeed / 100f);
  }

  public void FindParents()
  {
    // Each name must match an object in the scene; if Find returns null, the following
    // GetComponentsInChildren call throws.
    this.ammoParent = GameObject.Find("Ammo Pickups");
    this.ammoPickupsC17 = this.ammoParent.GetComponentsInChildren<AmmoPickupC17>();
    this.enemiesParent = GameObject.Find("Enemies");
    this.enemiesWeapon = this.enemiesParent.GetComponentsInChildren<EnemyWeapon>();
    this.enemiesStats = this.enemiesParent.GetComponentsInChildren<Stats>();
    this.healthParent = GameObject.Find("Health Pickups");
    this.healthPickups = this.healthParent.GetComponentsInChildren<HealthPickup>();
    this.playerObject = GameObject.Find("FPS Player");
    this.ridigBodyWalker = this.playerObject.GetComponentInChildren<FPSRigidBodyWalker>();
  }
}
