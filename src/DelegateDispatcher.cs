/*
 * Fires the UnityEvent assigned in the inspector whenever dispatchEvent is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelegateDispatcher : MonoBehaviour {

    public UnityEvent eventToDispatch;

    public void dispatchEvent()
    {
        eventToDispatch.Invoke();
    }
}
