/*
 * Runs an FXAA shader as a full-screen pass over the camera image, building its material once at
 * Start and disabling the component when the shader or depth render textures are unsupported.
 */
using UnityEngine;

internal partial class PP_FXAA : MonoBehaviour
{
	private Material _FXAAMaterial;

	protected void CreateMaterials ()
	{
		Shader	FXAAShader = Shader.Find ("Hidden/ElsaRo/Desktop/PostProcessing/FXAA");

		if (!_FXAAMaterial) {
			if (!FXAAShader.isSupported) {
				enabled	= false;
				return;
			}

			_FXAAMaterial	= new	Material (FXAAShader);
			_FXAAMaterial.hideFlags	= HideFlags.HideAndDontSave;
		}

		if (!SystemInfo.SupportsRenderTextureFormat (RenderTextureFormat.Depth)) {
			enabled	= false;
			return;
		}
	}


	protected void Start ()
	{
		CreateMaterials ();
	}


	protected void OnEnable ()
	{
		camera.depthTextureMode |= DepthTextureMode.DepthNormals;
	}


	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Blit draws source into destination through the FXAA material.
		Graphics.Blit (source, destination, _FXAAMaterial);
	}
}
