/*
 * Plays helicopter audio through two sources: the engine sound goes to the AudioSource on this
 * GameObject, and every effect goes to the assigned fxAudioSource. Each Play method swaps the clip
 * on its source and restarts it, so a new effect cuts off the one playing. A method does nothing
 * if its clip is unassigned, and StopFxSound halts only the effect source.
 */
using UnityEngine;

public class HelicopterSoundManager : MonoBehaviour {

    private AudioSource helicopterAudioSource;
    [SerializeField] private AudioSource fxAudioSource;
    [SerializeField] private AudioClip helicopterSound;
    [SerializeField] private AudioClip shootingSound;
    [SerializeField] private AudioClip droppingBombSound;
    [SerializeField] private AudioClip bulletExplosionSound;
    [SerializeField] private AudioClip helicopterExplosionSound;


    void Start () {

        // This is the only place helicopterAudioSource is set, so PlayHelicopterSound needs Start
        // to have run first.
        helicopterAudioSource = GetComponent<AudioSource>();
	}
	
    public void PlayHelicopterSound()
    {
        if(helicopterSound != null)
        {
            helicopterAudioSource.clip = helicopterSound;
            helicopterAudioSource.Play();
        }    
    }

    public void PlayShootingSound()
    {
        if (shootingSound != null)
        {
            fxAudioSource.clip = shootingSound;
            fxAudioSource.Play();
        }
    }
    public void PlayDroppingBombSound()
    {
        if (droppingBombSound != null)
        {
            fxAudioSource.clip = droppingBombSound;
            fxAudioSource.Play();
        }
    }

    public void PlaybulletExplosionSound()
    {
        if (bulletExplosionSound != null)
        {
            fxAudioSource.clip = bulletExplosionSound;
            fxAudioSource.Play();
        }
    }
    public void PlayHelicopterExplosionSound()
    {
        if (helicopterExplosionSound != null)
        {
            fxAudioSource.clip = helicopterExplosionSound;
            fxAudioSource.Play();
        }
    }

    public void StopFxSound()
    {
        fxAudioSource.Stop();
    }
}
