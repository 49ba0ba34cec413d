// Stand-in for BehaviorDesigner.Runtime.ExternalBehavior (the behaviour-tree asset's shared-tree asset base).
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class ExternalBehavior : ScriptableObject
    {
    }
}
