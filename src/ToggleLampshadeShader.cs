using UnityEngine;

//Pretty simple script to turn the shader of the lamp on or off.
public class ToggleLampshadeShader : MonoBehaviour
{
    private Renderer rend;
    public Color litColor;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    public void SetUnlitShader()
    {
        // The renderer is cached in Start, so this must not be called before Start runs.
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
