// Stand-in for BehaviorDesigner.Runtime.Behavior (the behaviour-tree asset's component base): no tree is run.
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
    }
}
