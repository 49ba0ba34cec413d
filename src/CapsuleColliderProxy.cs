/*
 * Mirrors a CapsuleCollider's trigger flag, center, radius, height and direction axis in public
 * fields. Copy reads them from a collider, paste writes them back onto one, and Equals compares
 * all five.
 */
using UnityEngine;

public class CapsuleColliderProxy : ComponentProxy
{
    // Collider
    public bool isTrigger;

    // CapsuleCollider
    public Vector3 center;
    public float radius;
    public float height;
    public int direction;

    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        // The hard cast throws InvalidCastException if c is not a CapsuleCollider. The same
        // component comes back unchanged.
        CapsuleCollider ccol = (CapsuleCollider)c;

        this.isTrigger = ccol.isTrigger;

        this.center = ccol.center;
        this.radius = ccol.radius;
        this.height = ccol.height;
        this.direction = ccol.direction;

        return ccol;
    }

    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        CapsuleCollider ccol = (CapsuleCollider)c;

        ccol.isTrigger = this.isTrigger;

        ccol.center = this.center;
        ccol.radius = this.radius;
        ccol.height = this.height;
        ccol.direction = this.direction;

        return ccol;
    }


    /// <summary>
    /// Vector3.Equals and float Equals match exact values with no tolerance, so a center that
    /// differs by rounding makes two proxies unequal.
    /// </summary>
    public bool Equals(CapsuleColliderProxy other)
    {
        if (other == null)
        {
            return false;
        }

        return  this.isTrigger.Equals(other.isTrigger) &&

                this.center.Equals(other.center) &&
                this.radius.Equals(other.radius) &&
                this.height.Equals(other.height) &&
                this.direction.Equals(other.direction);
    }

    /// <summary>
    /// A null argument or one of another type reaches the typed overload as null and returns false.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
        return Equals(obj as CapsuleColliderProxy);
    }

}
