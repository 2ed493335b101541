using UnityEngine;

/// <summary>
/// Has no state or behaviour.
/// </summary>
public class PeytonBodyNote : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
