// Stand-in for OffScreenStuff.OffScreenIndicator (the off-screen marker asset's component): draws nothing; it keeps
// the tracked targets with their indicator ids.
using System.Collections.Generic;
using UnityEngine;

namespace OffScreenStuff
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public readonly Dictionary<Transform, int> targets = new Dictionary<Transform, int>();

        public void AddIndicator(Transform target, int indicatorID)
        {
            targets[target] = indicatorID;
        }

        public void RemoveIndicator(Transform target)
        {
            targets.Remove(target);
        }
    }
}
