/*
 * Damages whatever stays in the trigger at most once per delay seconds: the tagged player through
 * FPSPlayer, and layer 13 colliders through CharacterDamage. Both cases share the one m_time, so a
 * hit on either one restarts the wait for both.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour
{
    public float damage = 1;
    public float delay = 1.75f;
    private float m_time;

    FPSPlayer       m_player;
    CharacterDamage m_characterDamage;

    private void Start() {
       m_player = Locator.Get<FPSPlayer>();
    }

    void OnTriggerStay(Collider o) {
        if (o.CompareTag("Player")) {
            if (m_player && m_time < Time.time) {
                // The cast truncates the damage, so 2.9 deals 2.
                m_player.ApplyDamage((int)damage);
                m_time = Time.time + delay;
            }
        }

        if (o.gameObject.layer == 13) {
            m_characterDamage = o.GetComponent<CharacterDamage>();

            if(m_time < Time.time && m_characterDamage) {
                m_characterDamage.ApplyDamage(damage, Vector3.zero, transform.position);
                m_time = Time.time + delay;
            }
        }
    }
}
