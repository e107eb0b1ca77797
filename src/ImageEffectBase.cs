using UnityEngine;

// Base class for image effects

[RequireComponent (typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour {
	/// Provides a shader property that is set in the inspector
	/// and a material instantiated from the shader
	public Shader shader;
   
	private Material m_Material;
   
    // Called when start
	protected virtual void Start () {
		// Disable the image effect if the shader can't
		// run on the users graphics card
		if (!SystemInfo.supportsImageEffects)
		{
			// With this disabled, the camera stops calling OnRenderImage on hardware without
			// image-effect support.
			enabled = false;
			return;
		}
		// A missing or unsupported shader also disables the effect.
		if (!shader || !shader.isSupported)
			enabled = false;
    }

	protected Material material {
		get {
			// Built once, on first use. HideAndDontSave keeps it out of the scene and saves, so
			// OnDisable must destroy it.
			if (m_Material == null) {
				m_Material = new Material (shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}		
			return m_Material;
		}
	}

	protected virtual void OnDisable() {
		if ( m_Material ) {
			// DestroyImmediate also works in edit mode. The next access to material builds a new
			// one.
			DestroyImmediate( m_Material );
		}
	}
}
