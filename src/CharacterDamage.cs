/*
 * Tracks a character's health. Hit points are scaled by difficulty at start, incoming damage is
 * raised by power-up counts, and each hit that leaves health above zero flashes the skinned mesh
 * red for half a second. A lethal hit sends Die, which plays a sound, spawns blocks, may drop a
 * gun pickup, records the kill and destroys the object or its parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class CharacterDamage : MonoBehaviour
{

    public float hitPoints = 100;
    CubePickupManager cubePickupManager;
    public Transform deadReplacement;
    private AI enemy;
    public int EnemyCounters; 
    public float bodyStayTime = 15.0f;
    public AudioClip dieSound;
    public bool notParent = false;
    public bool removeBody;
    RemoveBody remove;
    Color savedColor;
    SkinnedMeshRenderer renderer;
    public Vector3 position
    {
        get { return transform.position; }
    }
  

    Coroutine flashingCouroutine;

    void Start()
    {
        cubePickupManager = Locator.Get<CubePickupManager>();
        enemy = transform.GetComponent<AI>();
        // hitPoints holds the difficulty factor from here on; RecalculateDifficulty divides it
        // back out when difficulty changes.
        hitPoints *= DynamicDifficultyManager.Instance.GetDifficulty();
        renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        if (renderer)
        {
            savedColor = renderer.material.color;
        }
    }

    /// <summary>
    /// With PowerUp.bullet 2 and bulletRIP 1, a 10 damage hit becomes 10 × (1 + 0.5 + 0.5) = 20.
    /// Hit points clamp at 0 and later calls return early, so Die is sent once from here. Each
    /// counted hit also triples the AI's attackRange.
    /// </summary>
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos)
    {

        //SCALE DAMAGE BASED ON POWERUPS
        damage *= 1f + 0.25f * PowerUp.bullet + 0.50f * PowerUp.bulletRIP;

        //if already dead
        if (hitPoints <= 0) 
          return;

        //DEDUCT DAMAGE
        if (hitPoints - damage > 0) hitPoints -= damage;
        else                        hitPoints = 0;

        //REMAKE OF THE BOT WATCHIN YOUR BACK
        if (enemy)
            enemy.attackRange *= 3f;


        //:NOOB DAMAGE FLASH
        if (flashingCouroutine != null) StopCoroutine(flashingCouroutine);

        // A running flash was stopped just above, so a new hit restarts the full half second
        // instead of an older coroutine restoring the color early.
        if (hitPoints <= 0)
        {
            // SendMessage reaches Die on every component of this GameObject that defines it, not
            // only this one.
            SendMessage("Die");
        }
        else
        {
            flashingCouroutine = StartCoroutine(FlashDamage());
        }
    }


    IEnumerator FlashDamage()
    {
         // savedColor was captured once in Start, so the flash always returns to the starting
         // color.
         if (renderer)
         {
            renderer.material.color = Color.red;
            yield return new WaitForSeconds(0.5f);
            renderer.material.color = savedColor;
         }
    }



    void Die()
    {
        //AUDIO
        if (dieSound) AudioSource.PlayClipAtPoint(dieSound, transform.position);

		//PARTICLES 
		if (renderer) cubePickupManager.SpawnBlocks(position + Vector3.up * 1, renderer.material);

        //DEAD REPLACEMENT
        if (deadReplacement != null){
            // Only GunPickup is read from the replacement's RemoveBody. The replacement itself is
            // not spawned here, and the pickup appears 2 units above the character.
            RemoveBody remove = deadReplacement.GetComponent<RemoveBody>();
            if (remove && remove.GunPickup)
            {
                Instantiate(remove.GunPickup, new Vector3(transform.position.x, transform.position.y+2, transform.position.z), Quaternion.identity);
            }
		}

        PointSystemManager.EnemyKilled();

        //DESTROY
        if (notParent) Destroy(transform.parent.gameObject);
        else Destroy(gameObject);
	}

    /// <summary>
    /// FROM HERE:
    /// http://answers.unity3d.com/questions/773882/does-unity-already-have-a-way-to-override-the-loca-1.html
    /// </summary>
    static void SetWorldPosition(Transform orig, Transform t)
    {
        // Recursively copies world position and rotation onto t. Each child of t is matched by
        // name against a direct child of orig, and a child with no match is skipped along with its
        // whole subtree.
        t.position = orig.position;
        t.rotation = orig.rotation;

        //do the rest of the transforms
        foreach (Transform newTransform in t)
        {
            //locate the transform in the original animation with the same name
            Transform origTransform = orig.Find(newTransform.name);
            if (origTransform)
            {
                SetWorldPosition(origTransform, newTransform);
            }
        }
    }

    public void RecalculateDifficulty()
    {
        // The old factor is divided out before the new one is applied: at 1.5 then 2, 60 hit
        // points become 60 / 1.5 × 2 = 80.
        hitPoints /= DynamicDifficultyManager.Instance.GetPreviousDifficulty();
        hitPoints *= DynamicDifficultyManager.Instance.GetDifficulty();
    }

}
