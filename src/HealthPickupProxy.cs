/*
 * Mirrors the healthToAdd field of HealthPickup: copy reads it into this proxy, paste writes it
 * back, and equality compares only that value.
 */
using System;
using UnityEngine;

public class HealthPickupProxy : ComponentProxy
{
    public float healthToAdd = 25f;

    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        // The direct cast throws InvalidCastException when c is not a HealthPickup.
        var health = (HealthPickup)c;
        this.healthToAdd = health.healthToAdd;
        return health;
    }

    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        var health = (HealthPickup)c;
        health.healthToAdd = this.healthToAdd;
        return health;
    }

    public bool Equals(HealthPickupProxy other)
    {
        if(other == null)
        {
            return false;
        }
    
        // float.Equals treats two NaN values as equal, unlike ==.
        return this.healthToAdd.Equals(other.healthToAdd);
    }

    public override bool Equals(object obj)
    {
        // Null and another type reach the typed overload as null and return false.
        return Equals(obj as HealthPickupProxy);
    }
}
