/*
 * Drops an apple when it is shot or touched, playing its sound once.
 */
using UnityEngine;

public class AppleFall : MonoBehaviour {

    private Transform appleTransform;

	void Start () {
        appleTransform = this.transform;
    }


    public void ApplyDamage(float damage)
    {
        // useGravity doubles as the has-fallen flag, so the sound plays only on the first hit.
        // Pitch scales with Time.timeScale: at 0.5 it lands between 0.375 and 0.5.
        if (!appleTransform.GetComponent<Rigidbody>().useGravity)
        {

            gameObject.GetComponent<AudioSource>().pitch = Random.Range(0.75f * Time.timeScale, 1 * Time.timeScale);
            gameObject.GetComponent<AudioSource>().Play();
            appleTransform.GetComponent<Rigidbody>().useGravity = true;


        }
    }

    public void OnCollisionEnter()
    {
        if (!appleTransform.GetComponent<Rigidbody>().useGravity)
        {

            gameObject.GetComponent<AudioSource>().pitch = Random.Range(0.75f * Time.timeScale, 1 * Time.timeScale);
            gameObject.GetComponent<AudioSource>().Play();
            appleTransform.GetComponent<Rigidbody>().useGravity = true;


        }
    }
}
