/*
 * Holds a fixed set of floats and returns one of them, chosen uniformly at random. The constructor
 * copies the passed array, so later edits to the caller's array don't reach it.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;

[Serializable]
public struct FloatGroupRange
{
    public float[] value;

    public FloatGroupRange(params float[] value)
    {
        // A null argument throws here, since its Length is read.
        this.value = new float[value.Length];
        for (int i = 0; i < this.value.Length; i++)
        {
            this.value[i] = value[i];
        }
    }
    public float Get()
    {
        // The int overload of Random.Range excludes the maximum, so the index runs 0..Length-1; an
        // empty array gives 0 and throws on access.
        int index = UnityEngine.Random.Range(0, value.Length);
        return value[index];
    }
    #region Object
    public override bool Equals(object obj)
    {
        return obj is FloatGroupRange && Equals((FloatGroupRange)obj);
    }
    public bool Equals(FloatGroupRange other)
    {
        // Null and zero-length arrays count as the same empty value.
        if (Empty || other.Empty)
        {
            return Empty && other.Empty;
        }
        return value.SequenceEqual(other.value);
    }
    public override string ToString()
    {
        if (Empty)
        {
            return "FloatGroupRange with no values";
        }

        var builder = new StringBuilder();
        builder.AppendFormat("FloatGroupRange with values: ");
        // For {1, 2, 3} the loop writes "1, 2, " and the last value is added without a separator,
        // giving "FloatGroupRange with values: 1, 2, 3".
        for (int i = 0; i < value.Length - 1; i++)
        {
            builder.AppendFormat("{0}, ", value[i]);
        }
        if (value.Length > 0)
        {
            builder.AppendFormat("{0}", value[value.Length - 1]);
        }
        return builder.ToString();
    }
    #endregion

    public bool Empty
    {
        get { return value == null || value.Length == 0; }
    }
}
