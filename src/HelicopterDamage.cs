/*
 * Tracks a helicopter's hit points and shows damage on its body and turret. Each hit that leaves
 * health positive flashes every body and turret material red for half a second. A lethal hit
 * instead clears the red, spawns pickup blocks once per body material and destroys the object.
 * Health and the pickup manager come from the inspector or from SetUpHelicopterDamage, which sets
 * health to 1000. Start fills in either renderer that was left unassigned by looking up a named
 * scene object.
 */
using System.Collections;
using UnityEngine;

public class HelicopterDamage : MonoBehaviour
{
    [Header("Damage System Settings.")]
    [SerializeField, Tooltip("HP of the tank")]
    private float health;

    /// <summary>
    /// Used only when the helicopter is destroyed, to spawn one set of blocks per body material.
    /// </summary>
    [SerializeField] private CubePickupManager cubePickUpManager;

    [SerializeField] private SkinnedMeshRenderer helicopterSkinnedRenderer;
    [SerializeField] private SkinnedMeshRenderer turretSkinnedRenderer;

    /// <summary>
    /// Handle of the running flash, kept so the next hit can stop it and restart the half-second
    /// timer.
    /// </summary>
    private Coroutine damageFlashRoutine;

    private Color[] initialHelicopterBodyColor;
    private Color initialTurretColor;
    private Material[] initialHelicopterBodyMaterial;

    private void Start()
    {
        // The Unity object truth test fails for both an unassigned and a destroyed renderer, so
        // either case falls back to the scene lookup.
        if (!helicopterSkinnedRenderer)
        {
            helicopterSkinnedRenderer = GameObject.Find("Helicopter_obj").GetComponent<SkinnedMeshRenderer>();
        }

        if (!turretSkinnedRenderer)
        {
            turretSkinnedRenderer = GameObject.Find("Turret_gun").GetComponent<SkinnedMeshRenderer>();
        }
    }

    private void Destroyed()
    {
        // Setting the colours back to white first means the materials passed to SpawnBlocks carry
        // no leftover red from a flash.
        RemoveHitColor();

        // One SpawnBlocks call per body material, all at the helicopter's position; for example,
        // three materials give three calls.
        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; i++)
        {
            cubePickUpManager.SpawnBlocks(transform.position, helicopterSkinnedRenderer.materials[i]);
        }

        Destroy(gameObject);
    }

    private void RemoveHitColor()
    {
        // Unity's material and materials accessors return instances for this renderer, so the
        // colour change affects only this helicopter.
        turretSkinnedRenderer.material.color = Color.white;

        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; i++)
        {
            helicopterSkinnedRenderer.materials[i].color = Color.white;
        }
    }

    private void ApplyHitColor()
    {
        turretSkinnedRenderer.material.color = Color.red;

        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; i++)
        {
            helicopterSkinnedRenderer.materials[i].color = Color.red;
        }
    }

    public void ApplyDamage(int damage)
    {
        // Damage only subtracts while health is positive; a hit at zero is ignored, so a second
        // hit in the frame of death does not call Destroyed again.
        if (health > 0)
        {
            health -= damage;
        }
        else
        {
            return;
        }

        // For example, with hits at 0 s and 0.3 s, the first flash is cut off and the body stays
        // red until 0.8 s.
        if (damageFlashRoutine != null)
        {
            StopCoroutine(damageFlashRoutine);
        }

        // For example, 30 health hit for 50 drops to -20, so the helicopter is destroyed instead
        // of flashing.
        if (health <= 0)
        {
            Destroyed();
        }
        else
        {
            damageFlashRoutine = StartCoroutine(FlashDamage());
        }
    }

    private IEnumerator FlashDamage()
    {
        if (helicopterSkinnedRenderer)
        {
            ApplyHitColor();
            yield return new WaitForSeconds(0.5f);
            RemoveHitColor();
        }
    }

    public void SetUpHelicopterDamage()
    {
        cubePickUpManager = GameObject.Find("CubePickupManager").GetComponent<CubePickupManager>();

        // The colours are read from the shared materials, so the snapshot creates no per-renderer
        // material copies.
        initialHelicopterBodyMaterial = helicopterSkinnedRenderer.sharedMaterials;
        initialHelicopterBodyColor = new Color[initialHelicopterBodyMaterial.Length];
        for(int i = 0; i < initialHelicopterBodyMaterial.Length; i++)
        {
            initialHelicopterBodyColor[i] = initialHelicopterBodyMaterial[i].color;
        }
        initialTurretColor = turretSkinnedRenderer.sharedMaterial.color;

        health = 1000;
    }
}
