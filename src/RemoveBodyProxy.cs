/*
 * Copies RemoveBody's bodyStayTime and GunPickup into public fields and back. The GameObject is
 * kept as an AssetReference and restored with As<GameObject>. Both copy methods cast the component
 * to RemoveBody and return the same component they were given.
 */
using System;
using UnityEngine;

public class RemoveBodyProxy : ComponentProxy {

    public Single bodyStayTime;
    public AssetReference GunPickup;

    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        RemoveBody component = (RemoveBody)c;
        this.bodyStayTime = component.bodyStayTime;
        this.GunPickup = new AssetReference(component.GunPickup);
        return c;
    }
    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        RemoveBody component = (RemoveBody)c;
        component.bodyStayTime = this.bodyStayTime;
        component.GunPickup = this.GunPickup.As<GameObject>();
        return c;
    }

    public bool Equals(RemoveBodyProxy other) {
        if(other == null) {
            return false;
        }
        return
          this.bodyStayTime.Equals(other.bodyStayTime) &&
          this.GunPickup.Equals(other.GunPickup);
    }
    
    public override bool Equals(object obj) {
        // Null, or an object that is not a RemoveBodyProxy, compares as not equal.
        return Equals(obj as RemoveBodyProxy);
    }
}
