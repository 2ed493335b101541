/*
 * Post-processes the camera's rendered image through a material built from a shader found by name,
 * passing it the pixelX and pixelY values each frame. The material is created lazily on first
 * access and kept out of saved scenes. It is destroyed when the component is disabled and rebuilt
 * on the next render.
 */
using UnityEngine;

namespace Assets.Scripts.Cam.Effects
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("Image Effects/Custom/Pixelate")]
    public class Pixelate : MonoBehaviour
    {
        private Material m_material;
        private Shader shader;
        public int pixelX = 512;
        public int pixelY = 512;
        private Material material
        {
            get
            {
                if (!m_material)
                {
                    shader = Shader.Find("Custom/LimitedPalette");
                    m_material = new Material(shader)
                    {
                        hideFlags = HideFlags.DontSave
                    };
                }
                return m_material;
            }
        }

        void Start()
        {
            // Turns the component off on hardware without image-effect support, so OnRenderImage
            // stops being called for it.
            if (!SystemInfo.supportsImageEffects)
                enabled = false;
        }

        public void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            if (!material)
                return;

            material.SetInt("_SizeX", pixelX);
            material.SetInt("_SizeY", pixelY);
            Graphics.Blit(src, dest, material);
        }

        void OnDisable()
        {
            if (m_material)
                DestroyImmediate(m_material);
        }
    }
}
