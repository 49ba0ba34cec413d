using UnityEngine;

public static class IndexUtility
{
    /// <summary>
    /// Clamps an index into the array's range, so -1 gives 0 and Length gives Length - 1.
    /// </summary>
    public static int Clamp<T>(T[] array, int index)
    {
        return Mathf.Clamp(index, 0, array.Length - 1);
    }
}
