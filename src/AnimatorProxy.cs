/*
 * Snapshots an Animator's bodyPosition into a proxy and writes it back later; the component is
 * cast to Animator, so any other type throws.
 */
using UnityEngine;

public class AnimatorProxy : ComponentProxy
{
    public Vector3 bodyPosition;

    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        Animator aAnimator = (Animator)c;

        bodyPosition = aAnimator.bodyPosition;

        return aAnimator;
    }

    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        Animator aAnimator = (Animator)c;

        aAnimator.bodyPosition = bodyPosition;

        return aAnimator;
    }

    /// <summary>
    /// Equality looks only at bodyPosition, and Equals(object) gives false for null or for anything
    /// that is not an AnimatorProxy.
    /// </summary>
    public bool Equals(AnimatorProxy other)
    {
        if (other == null) return false;

        return (bodyPosition.Equals(other.bodyPosition));
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as AnimatorProxy);
    }
}
