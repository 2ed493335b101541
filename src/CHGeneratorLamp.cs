using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// The lamp lights 1 s after the generator becomes active and plays its sound once.
/// </summary>
public class CHGeneratorLamp : MonoBehaviour
{
    public bool active;
    public Light light;
    public Generator generator;
    public AudioSource audioSource;
    // Start is called before the first frame update
    void Awake()
    {
        //get the light from this gameObject's children
        if (!active)
        {
            light = GetComponentInChildren<Light>();
        }
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Forced off at start, whatever the scene state.
        light.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (!active && generator.active)
        {
            // Set before starting the coroutine so it starts only once.
            active = true;
            StartCoroutine(StartLight());
        }
    }

    public IEnumerator StartLight()
    {
        yield return new WaitForSeconds(1);
        light.enabled = true;
        audioSource.Play();
    }
}
