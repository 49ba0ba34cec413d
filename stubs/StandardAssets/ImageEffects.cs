// Stand-in for the standard assets' legacy ImageEffects helper: RenderDistortion hands the distortion values to the
// material and blits through it (shaders are not run).
using UnityEngine;

public static class ImageEffects
{
    /// <summary>
    /// Sets "_Angle" (radians), "_CenterRadius" (center.x, center.y, radius.x, radius.y) and "_RotationMatrix",
    /// the 2D rotation by angle as (cos, -sin, sin, cos), then blits source to destination through the material.
    /// </summary>
    public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
    {
        float radians = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);
        material.SetVector("_RotationMatrix", new Vector4(cos, -sin, sin, cos));
        material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        material.SetFloat("_Angle", radians);
        Graphics.Blit(source, destination, material);
    }
}
