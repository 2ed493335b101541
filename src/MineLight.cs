/*
 * A mine light that comes back on with a flicker the first time the generator trigger has fired
 * while the generator is running, and it remembers this across saves. FlickerLight can also be
 * started from outside, and it ends with the light on or off as requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MineLight : MonoBehaviour, ISaveLoad
{
    public bool lightRestored;
    public Light light;
    public Generator generator;
    public MineGeneratorTrigger generatorTrigger;
    public ToggleLightShader toggleLight;

    void Awake()
    {
        GameController.gc.save.RegisterSaveObject(this);
        light = GetComponentInChildren<Light>();
        toggleLight = GetComponentInChildren<ToggleLightShader>();
    }

    void Update()
    {
        // lightRestored is set before the coroutine starts, so this fires only once.
        if (!lightRestored && generatorTrigger.triggered && generator.active)
        {
            lightRestored = true;
            StartCoroutine(FlickerLight(true));
        }
    }

    public void StartFlickerLightCoroutine(bool stayOnWhenComplete)
    {
        StartCoroutine(FlickerLight(stayOnWhenComplete));
    }

    public IEnumerator FlickerLight(bool stayOnWhenComplete)
    {
        float timeSinceStarted = 0.0f;

        // Each pass waits a random 0.05 to 0.3 seconds and then toggles the light. The loop ends
        // once the frame deltas added on each pass reach 0.5.
        while (timeSinceStarted < 0.5f)
        {
            timeSinceStarted += Time.deltaTime;
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.3f));
            light.enabled = !light.enabled;
        }

        // The final state is forced here, whatever state the last toggle left.
        if (stayOnWhenComplete)
        {
            light.enabled = true;
        }
        else
        {
            light.enabled = false;
        }
    }

    public void OnSave(string file)
    {
        // The tag includes the GameObject name, so each light needs a distinct name to keep its
        // own saved value.
        ES2.Save(lightRestored, file + "?tag=" + gameObject.name + "_lightRestored");
    }

    public void OnLoad(string file)
    {
        lightRestored = ES2.Load<bool>(file + "?tag=" + gameObject.name + "_lightRestored");
        light.enabled = lightRestored;
    }

}
