// Stand-in for the standard assets' ImageEffectBase: a camera effect owning a material made from its shader.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [RequireComponent(typeof(Camera))]
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;

        Material effectMaterial;

        // Turns the effect off where image effects or its shader cannot run.
        protected virtual void Start()
        {
            if (!SystemInfo.supportsImageEffects)
            {
                enabled = false;
                return;
            }
            if (shader == null || !shader.isSupported)
                enabled = false;
        }

        // Made from the shader on first use and kept until the effect is disabled.
        protected Material material
        {
            get
            {
                if (effectMaterial == null)
                {
                    effectMaterial = new Material(shader);
                    effectMaterial.hideFlags = HideFlags.HideAndDontSave;
                }
                return effectMaterial;
            }
        }

        protected virtual void OnDisable()
        {
            if (effectMaterial != null)
                DestroyImmediate(effectMaterial);
            effectMaterial = null;
        }
    }
}
