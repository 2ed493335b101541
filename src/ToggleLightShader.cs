/*
 * Keeps a renderer's emission in step with a light. Each frame it compares the light's enabled
 * state with the previous frame's. On a change, it sets the first material's _EmissionColor to the
 * light's own color when the light is on, or to black when it is off.
 */
using UnityEngine;

public class ToggleLightShader : MonoBehaviour
{
    public Light light;
    public Renderer rend;
    public Color litColor;
    /// <summary>
    /// This starts false, so a light that is enabled at the first Update switches the emission on
    /// straight away.
    /// </summary>
    public bool previousFrameState;

    // Start is called before the first frame update
    void Awake()
    {
        rend = GetComponentInParent<Renderer>();
        light = GetComponent<Light>();
        litColor = GetComponent<Light>().color;
    }

    // Update is called once per frame
    void Update()
    {
        if(previousFrameState != light.enabled)
        {
            if (light.enabled)
            {
                SetUnlitShader();
            }
            else
            {
                SetLitShader();
            }
        }

        previousFrameState = light.enabled;
    }

    public void SetUnlitShader()
    {
        // Renderer.materials hands back per-renderer instances, so this edit does not alter the
        // shared material asset.
        Material m = rend.materials[0];
        m.SetColor("_EmissionColor", litColor);
        rend.material = m;
    }

    public void SetLitShader()
    {
        Material m = rend.materials[0];
        m.SetColor("_EmissionColor", Color.black);
        rend.material = m;
    }
}
