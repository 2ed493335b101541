using UnityEngine;

public class ToggleStringLights : MonoBehaviour
{
    public Material emissiveMat;
    public Material regularMat;
    public Light myLight;

    private MeshRenderer rend;

    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so the material follows the light whenever another script
        // toggles it.
        if(myLight.enabled)
        {
            rend.material = emissiveMat;
        }
        else
        {
            rend.material = regularMat;
        }
    }
}
