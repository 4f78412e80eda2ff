/*
 * Sets up the portrait screen and keeps UserSettingsManager.InternetOn current. Start forces
 * portrait orientation, turns the VR and HT flags off and logs memory sizes. Update starts an
 * internet check every InternetTimerMax seconds, and regaining focus starts one too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;

public class PortraitScreenManager : MonoBehaviour
{
    private float InternetTimer;
    private float InternetTimerMax = 10;
    private int tempWifiType = -2;

    /// <summary>
    /// Polls once per frame until VRSettings.enabled is false, then calls done(true).
    /// </summary>
    private IEnumerator WaitOnVRSetup(Action<bool> done)
    {
        while (VRSettings.enabled)
        {
            yield return null;
        }
        done(true);
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();


             ProModel.BrandingLogoImage = (Texture)Resources.Load("Icons/smallvcadIcon", typeof(Texture));
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = false;

        ActiveScreenManager.enableVR = false;
        ActiveScreenManager.enableHT = false;

        Debug.Log("sys Memory   " + SystemInfo.systemMemorySize);
        Debug.Log("graphicsMemory   " + SystemInfo.graphicsMemorySize);
    }


    void Update() //updateinternetstatus
    {

        InternetTimer += Time.deltaTime;
        if(InternetTimer> InternetTimerMax)
        {
            tempWifiType = UserSettingsManager.findWifiType;
            StartCoroutine(CheckInternet());
            InternetTimer = 0;
        }
    }

    private void OnApplicationFocus()
    {
        StartCoroutine(CheckInternet());
    }

    /// <summary>
    /// Waits one frame after getWiFiStatus, then compares findWifiType with the snapshot taken in
    /// Update, which starts at -2; if the value is unchanged, nothing else happens. Otherwise a
    /// negative type turns internet off, type 0 or 1 with requestedWiFiType 0 turns it off,
    /// anything else turns it on, and the gallery is asked to refresh.
    /// </summary>
    IEnumerator CheckInternet()
    {
        Debug.Log("Checking Internet Status");
        UserSettingsManager.internetDetermined = false;
        UserSettingsManager.getWiFiStatus();
        yield return null;
        //look for change in wifi type;
        if (tempWifiType == UserSettingsManager.findWifiType)
            yield break;

        if (UserSettingsManager.findWifiType < 0)
            UserSettingsManager.InternetOn = false;
        else if (UserSettingsManager.findWifiType < 2 && UserSettingsManager.requestedWiFiType == 0)
            UserSettingsManager.InternetOn = false;
        else
            UserSettingsManager.InternetOn = true;

        GalleryModelManager.requestGalleryRefreshOn = true;

    }

}
