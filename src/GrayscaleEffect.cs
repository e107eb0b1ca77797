/*
 * Blits each camera frame through the base class's shader after handing it a ramp texture and a
 * ramp offset value.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Grayscale")]
[ExecuteInEditMode]
public class GrayscaleEffect : ImageEffectBase {
	public Texture textureRamp;
	public float rampOffset;

	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture ("_RampTex", textureRamp);
		material.SetFloat ("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}
