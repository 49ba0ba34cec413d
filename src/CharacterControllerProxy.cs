/*
 * Holds a CharacterController's slope limit, center, radius, height and step offset, so they can
 * be copied out of one controller, written into another, and compared. Copy and paste both cast
 * the given component, so anything other than a CharacterController throws InvalidCastException.
 * Both return that same component.
 */
using UnityEngine;

public class CharacterControllerProxy : ComponentProxy
{
    public float slopeLimit;
    public Vector3 center;
    public float radius;
    public float height;
    public float stepOffset;


    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        CharacterController charController = (CharacterController)c;

        this.slopeLimit = charController.slopeLimit;
        this.center = charController.center;
        this.radius = charController.radius;
        this.height = charController.height;
        this.stepOffset = charController.stepOffset;


        return charController;
    }

    /// <summary>
    /// Only these five settings are written. Any other setting on the controller, such as skin
    /// width, keeps its current value.
    /// </summary>
    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        CharacterController charController = (CharacterController)c;

        charController.slopeLimit = this.slopeLimit;
        charController.center = this.center;
        charController.radius = this.radius;
        charController.height = this.height;
        charController.stepOffset = this.stepOffset;

        return charController;
    }


    /// <summary>
    /// Comparison is exact for every field, so a tiny float difference in radius or center makes
    /// the proxies unequal.
    /// </summary>
    public bool Equals(CharacterControllerProxy other)
    {
        if (other == null)
        {
            return false;
        }

        return  this.slopeLimit.Equals(other.slopeLimit) &&
                this.center.Equals(other.center) &&
                this.radius.Equals(other.radius) &&
                this.height.Equals(other.height) &&
                this.stepOffset.Equals(other.stepOffset);
    }

    /// <summary>
    /// null or another type becomes null through the as cast, and the typed overload then returns
    /// false.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
        return Equals(obj as CharacterControllerProxy);
    }

}
