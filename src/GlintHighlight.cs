/*
 * Puts an object's renderer onto a single glint material while this component lives, and keeps the
 * first original material so it can be restored.
 */
using UnityEngine;

public class GlintHighlight : MonoBehaviour
{
    public Material originalMat;
    public Material glintMat;


    void Start()
    {
        AddGlint();
    }

    void AddGlint()
    {
        Debug.Log("Glinting" + transform.name);

        Renderer rend = GetComponent<Renderer>();
        originalMat = rend.materials[0];
        // The copy carries this object's own main texture, so the shared glintMat is left
        // unchanged. Any extra material slots are dropped.
        Material newMat = new Material(glintMat);
        newMat.SetTexture("_MainTex", originalMat.GetTexture("_MainTex"));
        newMat.name = transform.name + "GlintMat";
        Material[] mats = { newMat };
        rend.materials = mats;
    }

    public void RemoveGlint()
    {
        Debug.Log("Unhighlighting " + transform.name);

        Renderer rend = GetComponent<Renderer>();
        Material[] mats = { originalMat };
        rend.materials = mats;
        // The component removes itself, so a later highlight needs a fresh AddComponent.
        Destroy(this);
    }
}
