/*
 * A serializable min/max pair whose Get returns a uniform random float between the two through
 * Unity's Random.Range. It also gives value equality on both bounds and a readable string form.
 */
using UnityEngine;

[System.Serializable]
public struct FloatRange
{
    [SerializeField]
    private float min;
    [SerializeField]
    private float max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
    public float Min
    {
        get { return min; }
        set { min = value; }
    }
    public float Max
    {
        get { return max; }
        set { max = value; }
    }
    public void Set(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
    public float Get()
    {
        // The float overload of Random.Range includes both ends; the bounds are not ordered or
        // checked here.
        return Random.Range(min, max);
    }
    #region Object
    public override bool Equals(object obj)
    {
        return obj is FloatRange && Equals((FloatRange)obj);
    }
    public bool Equals(FloatRange other)
    {
        // Compares with exact float equality, with no tolerance.
        return min == other.min && max == other.max;
    }
    public override string ToString()
    {
        return string.Concat("[FloatRange: Min=", Min, ", Max=", Max, "]");
    }
    #endregion
}
