/*
 * Empty component and serializable asset types registering a behaviour tree under Behavior
 * Designer's add-component menu.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    [AddComponentMenu("Behavior Designer/Behavior Tree")]
    public class BehaviorTree : Behavior
    {
    }

    [Serializable]
    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
