/*
 * Runs each rendered frame through the base class material, passing the threshold squared to its
 * _Treshold property.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase
{
	public float threshold = 0.2f;
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Treshold", threshold * threshold);
		Graphics.Blit (source, destination, material);
	}
}
