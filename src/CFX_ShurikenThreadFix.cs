/*
 * On each enable, gathers every ParticleSystem on this object and its children, then plays them
 * all, including their children, one frame later from a coroutine.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{

    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        StartCoroutine("WaitFrame");
    }

    System.Collections.IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem ps in systems)
        {
            ps.Play(true);
        }
    }
}
