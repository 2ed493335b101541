/*
 * Post-processes the whole camera image: on each rendered frame it copies the brightness and
 * contrast fields into the material supplied by ImageEffectBase and blits the source image through
 * that material.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Custom/Brightness Effect")]
public class BrightnessEffect : ImageEffectBase {

	[Range(0, 2)]
	public float _Brightness = 1;	// 0 - 2

	[Range(0, 2)]
	public float _Contrast = 1;		// 0 - 2

	/// <summary>
	/// The values are pushed every frame, so a change made through the setters or the Inspector
	/// shows on the next frame. The setters do not clamp their input.
	/// </summary>
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetFloat("_Brightness", _Brightness);
		material.SetFloat("_Contrast", _Contrast);

		Graphics.Blit (source, destination, material);
	}

	public void SetBrightness(float value){
		_Brightness = value;
	}

	public void SetContrast(float value){
		_Contrast = value;
	}
}
