/*
 * Identifies an asset by its guid string; LitJson serializes only guid, because path is marked
 * JsonIgnore.
 */
using UnityEngine;

public class AssetReference {

    public AssetReference() { }

    public AssetReference(Object o)
    {
        SetFromObject(o);
    }

    public string guid { get; set; }

    /// <summary>
    /// A null guid and an empty guid both count as no asset.
    /// </summary>
    public bool IsNullAssetReference()
    {
        return string.IsNullOrEmpty(guid);
    }

    [LitJson.JsonIgnore]
    public string path
    {
        get
        {
            return string.Empty;
        }
        set
        {
        }
    }

    public bool SetFromObject(Object o) { return false; }
    public T As<T>() where T : Object { return null; }

    public bool Equals(AssetReference other)
    {
        if (other == null) return false;

        // Two empty references are equal even when one guid is null and the other is empty.
        if (IsNullAssetReference() && other.IsNullAssetReference()) return true;
        return (string.Equals(guid, other.guid));
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as AssetReference);
    }
}
