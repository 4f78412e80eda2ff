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

    IEnumerator WaitOnEnableVR(string arg1, Action<bool> done)
    {
        UnityEngine.VR.VRSettings.LoadDeviceByName(arg1);
        yield return null;
        if (!UnityEngine.VR.VRSettings.loadedDeviceName.Equals(arg1))
        {
            yield return null;
        }
        if (arg1 == "None")
        {
            UnityEngine.VR.VRSettings.enabled = false;
            yield return null;
        }

        done(true);
    }
}
