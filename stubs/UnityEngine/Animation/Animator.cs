// Stand-in for UnityEngine.Animator (engine animation): keeps the parameters set on it and the state last started
// by Play or CrossFade; no state machine runs, so nothing changes state on its own.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Vector3 bodyPosition;

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> integers = new Dictionary<string, int>();
        // Bools and triggers; a trigger stays set because no transition ever uses it up.
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorStateInfo currentState;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            bools.TryGetValue(name, out value);
            return value;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void Play(string stateName)
        {
            currentState = new AnimatorStateInfo(stateName);
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layerIndex == 0 ? currentState : new AnimatorStateInfo();
        }

        // No transition is ever under way, so there is no next state.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }
}
