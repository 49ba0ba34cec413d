using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This script manage the vehicle damage and its consequences */
public class FlyingObjectDamaged : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Health points of the helicopter")]
    [Header("Damage System Settings.")]
    private float health;

    [SerializeField]
    [Tooltip("Value for damaging the vehicle, this value is multiplied for the original weapon value per shot")]
    private int damageValue;

    [SerializeField]
    [Tooltip("Mesh renderer from each of the parts from the model")]
    [Header("Vehicle meshes")]
    private List<MeshRenderer> vehicleRenderers;

    [SerializeField]
    [Tooltip("Skin mesh renderer from each of the parts from the model")]
    private List<SkinnedMeshRenderer> vehicleSkinRenderers;
    private Coroutine flashCoroutine;
    private List<Color> originalMaterialColors = new List<Color>();

    // Start is called before the first frame update
    void Start()
    {
        //To return each material to its original value
        if (vehicleRenderers.Count > 0)
        {
            foreach (MeshRenderer renderer in vehicleRenderers)
            {
                originalMaterialColors.Add(renderer.material.color);
            }
        }
        else if (vehicleSkinRenderers.Count > 0)
        {
            foreach (SkinnedMeshRenderer renderer in vehicleSkinRenderers)
            {
                foreach (Material mat in renderer.materials)
                {
                    originalMaterialColors.Add(mat.color);
                }
            }
        }
    }

    //Method to apply the damage to the vehicle
    public void ApplyDamage(int damage)
    {
        Debug.Log("Taking damage");
        // The incoming weapon damage is scaled, for example 5 times a damageValue of 2 removes 10
        // health.
        var damageValueWeapon = damage * damageValue;
        // Health is only reduced while positive; a hit after health reaches zero is ignored, so
        // DestroyVehicle runs once.
        if (health > 0)
        {
            health -= damageValueWeapon;
        }
        else
        {
            return;
        }
        // Stopping the running flash before a new one avoids two coroutines fighting over the
        // colors; a stopped flash may leave parts red until the next flash ends.
        if (flashCoroutine != null)
        {
            StopCoroutine(flashCoroutine);
        }
        if (health <= 0)
        {
            Debug.Log("Is dead");
            
            //Message the game object to take the control to disable the player movement and destroy the vehicle
            this.gameObject.SendMessage("DestroyVehicle");
        }
        else
        {
            flashCoroutine = StartCoroutine(FlashDamage());
        }
    }

    //Method that flash the whole vehicle when the damage its applied
    private IEnumerator FlashDamage()
    {
        // Mesh renderers take priority; the skinned list is only used when the mesh list is empty.
        if (vehicleRenderers.Count > 0)
        {
            //Change to red in all the parts
            foreach (MeshRenderer renderer in vehicleRenderers)
            {
                renderer.material.color = Color.red;
            }
            //Wait half a second and change the color back to the original one
            yield return new WaitForSeconds(0.5f);

            int part = 0;
            foreach (MeshRenderer renderer in vehicleRenderers)
            {
                renderer.material.color = originalMaterialColors[part++];
            }
        }
        else if (vehicleSkinRenderers.Count > 0)
        {
            //Change to red in all the parts
            foreach (SkinnedMeshRenderer renderer in vehicleSkinRenderers)
            {
                // Renderer.materials returns instanced copies, so changing them affects only this
                // vehicle.
                Material[] materials = renderer.materials;

                foreach (Material mat in materials)
                {
                    mat.color = Color.red;
                }
            }
            //Wait half a second and change the color back to the original one
            yield return new WaitForSeconds(0.5f);

            int part = 0;
            foreach (SkinnedMeshRenderer renderer in vehicleSkinRenderers)
            {
                Material[] materials = renderer.materials;

                foreach (Material mat in materials)
                {
                    mat.color = originalMaterialColors[part++];
                }
            }
        }
    }

    /* Getters and setters */
    public Material GetVehicleMaterial()
    {
        if (vehicleRenderers.Count > 0) {
            return vehicleRenderers[0].material;
        }
        else if (vehicleSkinRenderers.Count > 0) { 
            // This returns the second material, so each skinned renderer must have at least two
            // materials or the index throws.
            return vehicleSkinRenderers[0].materials[1];
        }
        return null;
        
    }
}
