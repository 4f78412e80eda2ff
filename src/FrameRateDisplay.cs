/*
 * Adjusts the render quality level at run time from a smoothed frame rate. Awake starts at level 2
 * and saves it to player prefs. While auto quality is on and no menu is open, each Update feeds
 * two timers that move the level one tier up or down within 0 to 3 once either timer passes eight
 * seconds. Each step resets both timers and saves the new level.
 */
using UnityEngine;

public class FrameRateDisplay : MonoBehaviour
{
     public static bool autoQualityOn = true;

     private float deltaTime = 0.0f;
     private float fps = 0.0f;

     private float qualityUpTimer = 0.0f;
     private float qualityDownTimer = 0.0f;
     private float maxTimer = 8.0f;

     private int qualityTier = 0;
     private int targetFrameRate = 20;

     void Awake()
     {
          autoQualityOn = true;
          QualitySettings.SetQualityLevel(2);
          PlayerPrefs.SetInt("quality", 2);
          PlayerPrefs.Save();

          qualityTier = QualitySettings.GetQualityLevel();
     }

     void Update()
     {
          if (autoQualityOn && !CameraMove.openedMenu)
          {
               // Exponential moving average of frame time with weight 0.1: from 0.05 s, a 0.1 s
               // frame moves it to 0.055 s, so fps reads about 18.
               deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
               fps = 1.0f / deltaTime;

               if (qualityUpTimer > maxTimer && qualityTier < 3)
               {
                    qualityTier += 1;
                    QualitySettings.SetQualityLevel(qualityTier);
                    resetQualityTimers();
                    saveQualityTier();
                    Debug.Log("Quality Up,  " + qualityTier);
               }
               else if (qualityDownTimer > maxTimer && qualityTier > 0)
               {
                    qualityTier -= 1;
                    QualitySettings.SetQualityLevel(qualityTier);
                    resetQualityTimers();
                    saveQualityTier();
                    Debug.Log("Quality Down,  " + qualityTier);
               }

               // Above 20 fps counts toward a step up and below 10 fps toward a step down; from 10
               // to 20 fps both timers keep their values.
               if (fps > targetFrameRate)
               {
                    qualityUpTimer += Time.deltaTime;
                    qualityDownTimer = 0.0f;
               }
               if (fps < targetFrameRate - 10)
               {
                    qualityDownTimer += Time.deltaTime;
                    qualityUpTimer = 0.0f;
               }
          }
     }

     void saveQualityTier()
     {
          PlayerPrefs.SetInt("quality", QualitySettings.GetQualityLevel());
          PlayerPrefs.Save();
     }

     void resetQualityTimers()
     {
          qualityUpTimer = 0.0f;
          qualityDownTimer = 0.0f;
     }
}
