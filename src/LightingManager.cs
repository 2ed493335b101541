/*
 * Switches scene lighting among four preset times of day; each preset is a set of
 * inspector-assigned colors, a fog density, a skybox and a light rotation. Each SetLightingTo
 * method writes its preset to the directional light, the global RenderSettings and every light in
 * spotAmbientLights, then records the preset in currentTimeOfDay. Saving stores only that enum
 * value. Loading reads it back and reapplies the matching preset, so the lighting is rebuilt from
 * the inspector values rather than restored from the file.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LightingManager : MonoBehaviour, ISaveLoad
{
    public Light directionalLight;
    /// <summary>
    /// Every light in this array gets the active preset's spot ambient color.
    /// </summary>
    public Light[] spotAmbientLights;

    [Header("Sunset")]
    public Color sunsetDirectionalColor;
    public Color sunsetAmbientColor;
    public Color sunsetSpotAmbientColor;
    public Color sunsetFogColor;
    public float sunsetFogDensity;
    public Material sunsetSkybox;
    public Vector3 sunsetLightDirection;

    [Header("Dusk")]
    public Color duskDirectionalColor;
    public Color duskAmbientColor;
    public Color duskSpotAmbientColor;
    public Color duskFogColor;
    public float duskFogDensity;
    public Material duskSkybox;
    public Vector3 duskLightDirection;

    [Header("Night")]
    public Color nightDirectionalColor;
    public Color nightAmbientColor;
    public Color nightSpotAmbientColor;
    public Color nightFogColor;
    public float nightFogDensity;
    public Material nightSkybox;
    public Vector3 nightLightDirection;

    [Header("Morning")]
    public Color morningDirectionalColor;
    public Color morningAmbientColor;
    public Color morningSpotAmbientColor;
    public Color morningFogColor;
    public float morningFogDensity;
    public Material morningSkybox;
    public Vector3 morningLightDirection;

    public enum TimeOfDay { Sunset, Dusk, Night, Morning };
    public TimeOfDay currentTimeOfDay;

    // Start is called before the first frame update
    void Start()
    {
        // Registration is what gets OnSave and OnLoad called; GameController.gc and its save
        // member must already exist when this Start runs.
        GameController.gc.save.RegisterSaveObject(this);
        // Only the recorded value is set here and no preset is applied, so the scene keeps its
        // authored lighting until a SetLightingTo method or a load runs.
        currentTimeOfDay = TimeOfDay.Sunset;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLightingToSunset()
    {
        directionalLight.color = sunsetDirectionalColor;
        RenderSettings.ambientLight = sunsetAmbientColor;
        RenderSettings.skybox = sunsetSkybox;
        RenderSettings.fogColor = sunsetFogColor;
        RenderSettings.fogDensity = sunsetFogDensity;

        foreach (Light l in spotAmbientLights)
        {
            l.color = sunsetSpotAmbientColor;
        }

        // These are local angles, so the light's final world direction also depends on its
        // parent's rotation.
        directionalLight.transform.localEulerAngles = sunsetLightDirection;
        currentTimeOfDay = TimeOfDay.Sunset;
    }

    public void SetLightingToDusk()
    {
        directionalLight.color = duskDirectionalColor;
        RenderSettings.ambientLight = duskAmbientColor;
        RenderSettings.skybox = duskSkybox;
        RenderSettings.fogColor = duskFogColor;
        RenderSettings.fogDensity = duskFogDensity;

        foreach (Light l in spotAmbientLights)
        {
            l.color = duskSpotAmbientColor;
        }

        directionalLight.transform.localEulerAngles = duskLightDirection;
        currentTimeOfDay = TimeOfDay.Dusk;
    }

    public void SetLightingToNight()
    {
        directionalLight.color = nightDirectionalColor;
        RenderSettings.ambientLight = nightAmbientColor;
        RenderSettings.skybox = nightSkybox;
        RenderSettings.fogColor = nightFogColor;
        RenderSettings.fogDensity = nightFogDensity;

        foreach (Light l in spotAmbientLights)
        {
            l.color = nightSpotAmbientColor;
        }

        directionalLight.transform.localEulerAngles = nightLightDirection;
        currentTimeOfDay = TimeOfDay.Night;
    }

    public void SetLightingToMorning()
    {
        directionalLight.color = morningDirectionalColor;
        RenderSettings.ambientLight = morningAmbientColor;
        RenderSettings.skybox = morningSkybox;
        RenderSettings.fogColor = morningFogColor;
        RenderSettings.fogDensity = morningFogDensity;

        foreach (Light l in spotAmbientLights)
        {
            l.color = morningSpotAmbientColor;
        }

        directionalLight.transform.localEulerAngles = morningLightDirection;
        currentTimeOfDay = TimeOfDay.Morning;
    }

    public void OnSave(string file)
    {
        // The tag suffix lets other objects save into the same file under their own tags.
        ES2.Save(currentTimeOfDay, file +"?tag=CurrentTimeOfDay");
    }
    
    public void OnLoad(string file)
    {
        currentTimeOfDay = ES2.Load<TimeOfDay>(file + "?tag=CurrentTimeOfDay");

        // Each SetLightingTo method sets currentTimeOfDay again, so the field ends holding the
        // same value that was just loaded.
        switch (currentTimeOfDay)
        {
            case TimeOfDay.Sunset:
                SetLightingToSunset();
                break;

            case TimeOfDay.Dusk:
                SetLightingToDusk();
                break;

            case TimeOfDay.Night:
                SetLightingToNight();
                break;
            
            case TimeOfDay.Morning:
                SetLightingToMorning();
                break;
        }
    }
}
