/*
 * While the player is in the normal state, every interval seconds this clears the previous
 * highlights. It then adds a GlintHighlight to every object within glintRange that has an
 * IInteractable component. The timer only advances in that state, so highlights stay as they are
 * while the player is doing something else.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlintHighlightManager : MonoBehaviour
{
    public float glintRange;
    public float timer;
    public float interval;
    public Material glintMat;
    private List<GameObject> interactableObjectsNearby;

    void Start()
    {
        interactableObjectsNearby = new List<GameObject>();
    }

    void Update()
    {
        if (GameController.gc.pc.state.GetCurrentState() == PlayerStateManager.PlayerState.Normal)
        {
            if (timer > interval)
            {
                foreach (GameObject obj in interactableObjectsNearby)
                {
                    obj.GetComponent<GlintHighlight>().RemoveGlint();
                }
                interactableObjectsNearby.Clear();

                timer = 0.0f;
                // The search radius is glintRange around this object's position.
                Collider[] nearby = Physics.OverlapSphere(transform.position, glintRange);
                for (int i = 0; i < nearby.Length; i++)
                {
                    if (nearby[i].GetComponent<IInteractable>() != null)
                    {
                        interactableObjectsNearby.Add(nearby[i].gameObject);
                    }
                }

                foreach (GameObject obj in interactableObjectsNearby)
                {
                    // glintMat is assigned right after AddComponent, before the new component's
                    // Start runs and reads it.
                    GlintHighlight glint = obj.AddComponent<GlintHighlight>();
                    glint.glintMat = glintMat;
                }
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }
}
