/*
 * Migrates an object saved in an older layout onto a newer prefab. The proxy and the prefab are
 * both classified by GameObjectIdentifier. When their recognized types differ and the pair is one
 * of a fixed set of single-step upgrades, a converter class is found by its name at run time and
 * its static conversion method is called through reflection. The converter gets the original proxy
 * and a fresh proxy built from the prefab, and its return value is passed back as the updated
 * proxy. Matching types yield null; unlisted pairs and converter classes that cannot be found also
 * yield null, with error logs.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class Converter {
    /// <summary>
    /// A non-null result means a conversion ran. Null means either nothing needed changing or the
    /// conversion failed, and only the log tells these two apart.
    /// </summary>
    public static GameObjectProxy UpdateIfNeeded(GameObjectProxy proxy, GameObject prefab) {
        var identifier = new GameObjectIdentifier();

        // The proxy and the live prefab are classified by the same identifier instance, so the two
        // results can be compared directly below.
        RecognizedType subjectType = identifier.Identify(proxy);
        RecognizedType prefabType = identifier.Identify(prefab);

        // Each branch matches one exact subject and prefab pair. A jump across steps, such as a
        // C10Enemy onto a C18Enemy prefab, matches nothing and reaches the error log below instead
        // of chaining C10 to C16 to C18.
        if (subjectType != prefabType) {
            // C10 Enemy to C16 Enemy
            if  (subjectType == RecognizedType.C10Enemy && 
                prefabType == RecognizedType.C16Enemy) {
                // Type.GetType with a bare name searches only the calling assembly and the core
                // library, so the converter class must be declared there with no namespace. A null
                // result lands in the else branch.
                Type type = Type.GetType("C10toC16Enemy");

                if (type != null) {
                    // GetMethod with only a name finds a public method. It is invoked with a null
                    // target, so it must be static and take the subject proxy first, then the
                    // prefab proxy.
                    MethodInfo method = type.GetMethod("ConvertC10ToC16Enemy");
                    // The prefab is wrapped in a new GameObjectProxy on each call, giving the
                    // converter the target layout in the same form as the subject.
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    // The cast expects the converter to return a GameObjectProxy or null; any
                    // other return type throws InvalidCastException.
                    return (GameObjectProxy)result;
                }
                else {
                    // After this log, execution continues past the whole chain, so the generic
                    // import error below is logged as well and null is returned.
                    Debug.LogError("Unable to convert C10 to C16 enemy. CODE SHOULD NEVER GET HERE");
                }
            }
            // C16 Enemy to C18 Enemy
            else if (subjectType == RecognizedType.C16Enemy &&
                prefabType == RecognizedType.C18Enemy) {
                // Uses the same lookup-and-invoke pattern as the C10 to C16 enemy branch; only the
                // class and method names differ.
                Type type = Type.GetType("C16toC18Enemy");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC16ToC18Enemy");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C16 to C18 enemy. CODE SHOULD NEVER GET HERE");
                }
            }

            // C10Ammo to C17, Style 1
            else if (subjectType == RecognizedType.C10AmmoPickup &&
                prefabType == RecognizedType.C17AmmoPickup) {
                // Ammo pickups come in two recognized styles with separate converter classes; this
                // branch handles the first style only.
                Type type = Type.GetType("C10toC17AmmoPickup");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC10ToC17AmmoPickup");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C10 to C17 ammoPickup. CODE SHOULD NEVER GET HERE");
                }
            }

            // C10Ammo to C17, Style 2
            else if (subjectType == RecognizedType.C10AmmoPickupStyle2 &&
                prefabType == RecognizedType.C17AmmoPickupStyle2) {
                // Style 2 pickups use their own class and method. A style 1 subject against a
                // style 2 prefab therefore matches neither ammo branch.
                Type type = Type.GetType("C10toC17AmmoPickup1");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC10ToC17AmmoPickup1");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C10 to C17 ammoPickup. CODE SHOULD NEVER GET HERE");
                }
            }

            // C10Wep to C17Wep
            else if (subjectType == RecognizedType.C10WeaponPickup &&
                prefabType == RecognizedType.C17WeaponPickup) {
                // Weapon pickups upgrade in two steps, C10 to C17 here and C17 to C18 in the next
                // branch, and each step needs its own import call.
                Type type = Type.GetType("C10toC17WeaponPickup");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC10ToC17WeaponPickup");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) }) ;

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C10 to C17 WeaponPickup. CODE SHOULD NEVER GET HERE");
                }
            }
            else if (subjectType == RecognizedType.C17WeaponPickup &&
                prefabType == RecognizedType.C18WeaponPickup) {
                Type type = Type.GetType("C17toC18WeaponPickup");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC17ToC18WeaponPickup");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C17 to C18 WeaponPickup. CODE SHOULD NEVER GET HERE");
                }
            }
            // Spider Bot C10 to C16
            else if (subjectType == RecognizedType.C10SpiderBot &&
                prefabType == RecognizedType.C16SpiderBot) {
                // GetMethod matches names case-sensitively, so this string must agree character
                // for character with the converter's declared method.
                Type type = Type.GetType("C10toC16SpiderBot");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC10toC16SpiderBot");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C10 to C16 SpiderBot. CODE SHOULD NEVER GET HERE");
                }
            }

            // Spider Bot C18 to C18_1
            else if (subjectType == RecognizedType.C18SpiderBot &&
                prefabType == RecognizedType.C18_1SpiderBot) {
                // C18SpiderBot and C18_1SpiderBot are distinct recognized types, so this step
                // within the same generation still needs a converter.
                Type type = Type.GetType("C18toC18_1SpiderBot");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC18toC18_1SpiderBot");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C18 to C18_1 SpiderBot. CODE SHOULD NEVER GET HERE");
                }
            }
            // Spider Bot C16 to C18a
            else if (subjectType == RecognizedType.C16SpiderBot &&
                prefabType == RecognizedType.C18aSpiderBot) {
                // The spider-bot steps pass through C16: C10 and C16_3 both convert to C16, and
                // C16 converts on to C18a.
                Type type = Type.GetType("C16toC18aSpiderBot");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC16toC18aSpiderBot");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C16 to C18a SpiderBot. CODE SHOULD NEVER GET HERE");
                }
            }
            // Spider Bot C16_3 to C16
            else if (subjectType == RecognizedType.C16_3SpiderBot &&
                prefabType == RecognizedType.C16SpiderBot) {
                // This step targets C16 from C16_3, so a C16_3 subject reaches C18a only after a
                // second import against a C18a prefab.
                Type type = Type.GetType("C16_3toC16SpiderBot");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC16_3toC16SpiderBot");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C16_3 to C16 SpiderBot. CODE SHOULD NEVER GET HERE");
                }
            }

            // C10 Barrels to C16
            else if(subjectType == RecognizedType.C10ExplosiveBarrel &&
                prefabType == RecognizedType.C16ExplosiveBarrelType2) 
            {
                // Unlike the branches above, this one and the two after it log before the lookup,
                // so the message appears even when the converter class is missing.
                Debug.Log("Converting Barrels");
                Type type = Type.GetType("C10toC16Barrel");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC10ToC16Barrel");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C10 to C16 Barrel. CODE SHOULD NEVER GET HERE");
                }
            }
            // C10 Health to C20
            else if ( subjectType == RecognizedType.C10HealthPickup && 
                prefabType == RecognizedType.C20HealthPickup)
            {
                Debug.Log("Converting Health pickups");
                Type type = Type.GetType("C10toC20HealthPickup");
                                                                 
                if(type != null) {
                    // This name string is also matched case-sensitively by GetMethod, so it must
                    // equal the converter's declared method name exactly.
                    MethodInfo method = type.GetMethod("ConvertC10Toc20HealthPickup");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else
                {
                    Debug.LogError("Unable to convert C10 to C20 Health pickup. CODE SHOULD NEVER GET HERE");
                }
            }
            else if ( subjectType == RecognizedType.C17AmmoPickup &&
                prefabType == RecognizedType.C20AmmoPickup) {
                Debug.Log("Converting C17 to C20 Ammo pickups");
                // Only pickups already at C17 continue to C20 here, so a C10 pickup needs a C17
                // import first.
                Type type = Type.GetType("C17toC20AmmoPickup");

                if (type != null) {
                    MethodInfo method = type.GetMethod("ConvertC17ToC20AmmoPickup");
                    var result = method.Invoke(null, new object[] { proxy, new GameObjectProxy(prefab) });

                    return (GameObjectProxy)result;
                }
                else {
                    Debug.LogError("Unable to convert C17 to C20 Ammo Pickup. CODE SHOULD NEVER GET HERE");
                }
            }

            // Reached for any differing pair with no branch, and for any branch whose converter
            // class was not found.
            Debug.LogErrorFormat("Could not import object \"{0}\" (type: {1}) " +
                "onto prefab type {2}", proxy.name, subjectType, prefabType);
        }

        // return null for both same field (no conversion needed), and
        // for unable to conert
        return null;
    }
}
