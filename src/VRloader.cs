/*
 * On start, forces portrait orientation for a frame and then allows auto-rotation, then loads the
 * XR device named None and disables VR, then runs the orientation step again. Each stage waits a
 * frame or two and starts the next through a callback, so the steps run in order across frames.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class VRloader : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(StartVR());
    }

    void Update()
    {

    }

    IEnumerator StartVR()
    {
        prepNonVR();
        yield return null;
    }

    void prepNonVR()
    {
        StartCoroutine(WaitOnPortrait((obj2) =>
        {
            StartCoroutine(makeGvr());
        }
                      ));
    }

    IEnumerator WaitOnPortrait(Action<bool> done)
    {
        Screen.orientation = ScreenOrientation.Portrait;
        yield return null;
        Screen.autorotateToPortrait = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        yield return null;
        done(true);
    }

    IEnumerator makeGvr()
    {
        StartCoroutine(
            WaitOnEnableVR("None", (obj5) =>
            {
                StartCoroutine(WaitOnPortrait((obj3 =>
                {
                })));
            })
        );
        yield return null;

    }

    IEnumerator WaitOnEnableVR(string deviceName, Action<bool> done)
    {
        UnityEngine.VR.VRSettings.LoadDeviceByName(deviceName);
        yield return null;
        // If the device has not switched after one frame, it waits one more frame without checking
        // again.
        if (!UnityEngine.VR.VRSettings.loadedDeviceName.Equals(deviceName))
        {
            yield return null;
        }
        if (deviceName == "None")
        {
            UnityEngine.VR.VRSettings.enabled = false;
            yield return null;
        }

        done(true);
    }
}
