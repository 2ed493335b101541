using UnityEngine;

/// <summary>
/// On Start this swaps every material for a copy of highlightMat that keeps the original _MainTex.
/// UnhighlightObject restores those materials and removes this component.
/// </summary>
public class ObjectHighlight : MonoBehaviour
{
    public Material[] originalMats;
    public Material highlightMat;

    private Renderer r;

    // Start is called before the first frame update
    void Start()
    {
        HighlightObject();
    }

    private void HighlightObject()
    {
        Debug.Log("Highlighting " + transform.name);
        
        r = GetComponent<Renderer>();
        if (r != null)
        {
            // These are kept so UnhighlightObject can put them back.
            originalMats = r.materials;

            Material[] newMaterials = new Material[originalMats.Length];
            for (int i = 0; i < originalMats.Length; i++)
            {
                //create a new instance of the highlight material that keeps the original texture, then updating the material array to
                //use that instance.
                Material newMat = new Material(highlightMat);
                newMat.SetTexture("_MainTex", originalMats[i].GetTexture("_MainTex"));
                newMat.name = transform.name + "GlintMat" + i;
                newMaterials[i] = newMat;
            }
            
            r.materials = newMaterials;
        }
    }

    public void UnhighlightObject()
    {
        Debug.Log("Unhighlighting " + transform.name);

        // r is null when Start found no Renderer. Then nothing is restored and the component
        // stays.
        if (r != null)
        {
            r = GetComponent<Renderer>();
            r.materials = originalMats;
            Destroy(this);
        }
    }
}
