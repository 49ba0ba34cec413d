// Stand-in for Cascade.LoadMonetizationSettings (the ad mediation layer's settings loader component): it loads
// nothing; stopAll stops its coroutines.
using UnityEngine;

namespace Cascade
{
    public class LoadMonetizationSettings : MonoBehaviour
    {
        public void stopAll()
        {
            StopAllCoroutines();
        }
    }
}
