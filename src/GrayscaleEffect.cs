/*
 * Each rendered frame, copies textureRamp and rampOffset into the inherited material, then blits
 * the camera image through it to the destination.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Grayscale")]

public class GrayscaleEffect : ImageEffectBase 
{
  public Texture  textureRamp;
  public float    rampOffset;
  
  // Called by camera to apply image effect
  void OnRenderImage (RenderTexture source, RenderTexture destination) {
    material.SetTexture("_RampTex", textureRamp);
    material.SetFloat("_RampOffset", rampOffset);
    Graphics.Blit (source, destination, material);
  }
}
