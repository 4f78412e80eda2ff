/*
 * Spins spinImage around its z axis at a rate that does not depend on frame rate.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using UnityEngine.XR;
using UnityEngine.UI;

public class LoadSpinner : MonoBehaviour {

    [SerializeField] private GameObject spinImage;

    // Update is called once per frame
    void Update()
    {
        float rotateSpd = 100.0f;

        Vector3 currentRotV3 = spinImage.transform.rotation.eulerAngles;
        // Scaling by Time.deltaTime gives 100 degrees per second; at 60 fps each frame adds about
        // 1.67 degrees.
        currentRotV3.z = currentRotV3.z + (rotateSpd * Time.deltaTime);
        spinImage.transform.eulerAngles = currentRotV3;
    }
}
