using UnityEngine;

public class _GoldPickup : MonoBehaviour
{
    public AudioClip GoldSound;
    public int GoldValue = 1;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player" && GetComponent<Renderer>().enabled)
        {
            GetComponent<AudioSource>().PlayOneShot(GoldSound);
            int CurrentCurrency = PlayerPrefs.GetInt("Currency");
            PlayerPrefs.SetInt("Currency", CurrentCurrency + GoldValue);

            // Hide the pickup at once but delay its destruction until the clip has played, because
            // destroying the object would also cut off its AudioSource. A hidden pickup is already
            // taken, so it gives nothing more until it goes.
            GetComponent<Renderer>().enabled = false;
            Destroy(gameObject, GoldSound.length);
        } 
    }
}
