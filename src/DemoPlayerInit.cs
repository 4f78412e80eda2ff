/*
 * Marks the scene as loaded from the demo, seeds the shared light setting from the scene's
 * directional light intensity, or 0.7 when none is found, copies it into startingLight, and turns
 * the settings display on.
 */
using UnityEngine;

public class DemoPlayerInit : MonoBehaviour
{
     public float startingHeight;
     public float startingSpeed;
     public string startingMode;
     public float startingLight;

     public string startingSpawnX;
     public string startingSpawnY;
     public string startingSpawnZ;
     public string RotationY;

     void Awake()
     {
          SceneLoader.fromDemo = true;
          // GameObject.Find returns null when no object has this exact name, so the else branch
          // covers scenes without that light.
          if (GameObject.Find("Directional light"))
          {
               LightMenu.lightSetting = GameObject.Find("Directional light").GetComponent<Light>().intensity;
               startingLight = LightMenu.lightSetting;
          }
          else
          {
               LightMenu.lightSetting = 0.7f;
               startingLight = 0.7f;
          }

          showSettings.showSettingsOn = true;
     }


}
