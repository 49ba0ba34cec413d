/*
 * Invokes the configured UnityEvent whenever a collider carrying targetTag enters this object's
 * trigger.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
 
public class OnTriggerEnterMessage : MonoBehaviour
{
 public string targetTag;
 public UnityEvent action;
 
 void OnTriggerEnter(Collider o)
 {
  if (o.CompareTag(targetTag))
  {
   if (action != null)
   {
    action.Invoke();
   }
  }
 }
}
