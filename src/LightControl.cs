/*
 * Dims and restores every light whose object carries the MainLight tag. FindMainLights caches
 * those lights and their intensities at lookup time. DimMainLightsIntensity scales the lights
 * down, and ResetMainLightsIntensity fades them back to the cached values, both through the
 * FadeLightIntensity coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightControl : MyMonoBehaviour
{
  public const string MainLightTag = "MainLight";

  private List<Light> mainLights = new List<Light>();
  /// <summary>
  /// Parallel to mainLights by index: the intensity each light had when it was found, which is what
  /// a reset returns to.
  /// </summary>
  private List<float> prevLightsIntensity = new List<float>();

  private void Awake()
  {
  }

  private void Start()
  {
  }

  private void Update() { }

  public override void StartMe()
  {
    FindMainLights(true);
  }

  public override void UpdateMe() { }
  public override void RenderMe(float sizefactor) { }

  public void DimMainLightsIntensity(float dimIntensity = 0f, float dimTime = 0.5f, bool fading = true)
  {
    if(!FindMainLights())
    {
      return;
    }

    dimIntensity = Mathf.Clamp(dimIntensity, 0f, 1f);

    foreach(Light light in mainLights)
    {
      // The target is a fraction of the current intensity, not the recorded one. An intensity of 2
      // with dimIntensity 0.25 fades to 0.5, and a second such call would take it to 0.125.
      float targetIntensity = light.intensity * dimIntensity;

      if(fading)
      {
        StartCoroutine(FadeLightIntensity(light, targetIntensity, dimTime));
      }
      else
      {
        light.intensity = targetIntensity;
      }
    }
  }

  public void ResetMainLightsIntensity(float undimTime = 0.5f)
  {
    if(!FindMainLights())
    {
      return;
    }

    for(int i = 0; i < mainLights.Count; i++)
    {
      StartCoroutine(FadeLightIntensity(mainLights[i], prevLightsIntensity[i], undimTime));
    }
  }

  private IEnumerator FadeLightIntensity(Light light, float targetIntensity, float dimTime)
  {
    float velocity = 0f;
    while(true)
    {
      light.intensity = Mathf.SmoothDamp(light.intensity, targetIntensity, ref velocity, dimTime);

      // SmoothDamp only approaches its target, so the fade ends by snapping to it once within
      // 0.01.
      if(Mathf.Abs(light.intensity - targetIntensity) < 0.010f)
      {
        light.intensity = targetIntensity;
        yield break;
      }
      else
      {
        yield return null;
      }
    }
  }

  private bool FindMainLights(bool reset = false)
  {
    // Without reset the cached list is reused, so StartMe's forced search sets the intensities
    // that later resets restore.
    if(!reset && mainLights.Count > 0)
    {
      return true;
    }

    mainLights.Clear();
    prevLightsIntensity.Clear();
    foreach(GameObject lightObject in GameObject.FindGameObjectsWithTag(MainLightTag))
    {
      Light light = lightObject.GetComponent<Light>();
      mainLights.Add(light);
      prevLightsIntensity.Add(light.intensity);
    }

    if(mainLights.Count > 0)
    {
      return true;
    }

    return false;
  }
}
