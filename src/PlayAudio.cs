/*
 * Plays the attached AudioSource each time this component becomes enabled.
 */
using UnityEngine;
 
public class PlayAudio : MonoBehaviour
{
 public void OnEnable()
 {
  var sound = GetComponent<AudioSource>();
  sound.Play();
 }
}
