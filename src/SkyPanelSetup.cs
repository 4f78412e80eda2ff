/*
 * Controls a sky and floor panel. Start looks up an object named modelSphere, and the sky rotation
 * and sky height sliders stay usable only if it was found. Update enables the floor slider only
 * while modelFloor exists and the show-floor toggle is on. Each slider pairs with an input field
 * whose text is clamped to the slider's bounds. Slider handlers copy the value back to the field,
 * move the floor or sphere, and write floor visibility and sky height to static fields of
 * CloudTrackandMove.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkyPanelSetup : MonoBehaviour
{
    [SerializeField]
    private InputField SkySliderInput;
    [SerializeField]
    private Slider SkySlider;
    
    [SerializeField]
    private InputField SkyHeightSliderInput;
    [SerializeField]
    private Slider SkyHeightSlider;

    [SerializeField]
    private InputField FloorSliderInput;
    [SerializeField]
    private Slider FloorSlider;
    [SerializeField]
    private Toggle showFloorToggle;

    private bool isModelSphere = false;
    private GameObject sphere;

    // Start is called before the first frame update
    void Start()
    {
        SkySliderInput.text = "0";
        // The lookup runs only once, so a sphere added later leaves the sky sliders disabled.
        if(GameObject.Find("modelSphere"))
        {
            isModelSphere = true;
            sphere = GameObject.Find("modelSphere");
        }
        else
            isModelSphere = false;

        Debug.Log("MODELSPHERE : " + isModelSphere);
    }

    // Update is called once per frame
    void Update()
    {
        // The fields copy the slider state before the sliders are changed below, so the sky fields
        // follow a change one frame later.
        SkyHeightSliderInput.interactable = SkyHeightSlider.interactable;
        SkySliderInput.interactable = SkySlider.interactable;
        FloorSliderInput.interactable = FloorSlider.interactable;
        if(!isModelSphere)
        {
            SkySlider.interactable = false;
            SkyHeightSlider.interactable = false;
        }
        else
        {
            SkySlider.interactable = true;
            SkyHeightSlider.interactable = true;
        }


        if(GameObject.Find("modelFloor") && showFloorToggle.isOn)
        {
            FloorSlider.interactable = true;
            FloorSliderInput.interactable = true;
        }
        else
        {
            FloorSlider.interactable = false;
            FloorSliderInput.interactable = false;
        }
    }

    public void OnShowFloorToggleChange()
    {
        // The renderer and the static flag change only when modelFloor exists.
        if(GameObject.Find("modelFloor"))
        {
            GameObject.Find("modelFloor").GetComponent<MeshRenderer>().enabled = showFloorToggle.isOn;
            CloudTrackandMove.showFloor = showFloorToggle.isOn;
        }

    }

    public void OnFloorSliderChange()
    {
        FloorSliderInput.text = FloorSlider.value.ToString();
        GameObject floor = GameObject.Find("modelFloor");
        // x and z are set to zero; only the height comes from the slider.
        floor.transform.position = new Vector3(0, FloorSlider.value, 0);
    }

    public void OnFloorSliderInputChange()
    {
        float val = float.Parse(FloorSliderInput.text);
        if(val > FloorSlider.maxValue)
            val = FloorSlider.maxValue;
        else if(val < FloorSlider.minValue)
            val = FloorSlider.minValue;
        FloorSlider.value = val;
    }

    public void OnSkyHeightSliderInputChange()
    {
        float val = float.Parse(SkyHeightSliderInput.text);
        if(val > SkyHeightSlider.maxValue)
            val = SkyHeightSlider.maxValue;
        else if(val < SkyHeightSlider.minValue)
            val = SkyHeightSlider.minValue;
        SkyHeightSlider.value = val;
    }

    public void OnSkyHeightSliderChange()
    {
        SkyHeightSliderInput.text = SkyHeightSlider.value.ToString();
        CloudTrackandMove.skyHeight = SkyHeightSlider.value;
        // The sphere moves only when SceneLoader.fromDemo is set, while the static sky height is
        // written in every case.
        if(SceneLoader.fromDemo)
        {
            sphere.transform.position = new Vector3(sphere.transform.position.x, SkyHeightSlider.value, sphere.transform.position.z);
        }
        
    }

    public void OnSkySliderInputChange()
    {
        float val = float.Parse(SkySliderInput.text);
        if(val > SkySlider.maxValue)
            val = SkySlider.maxValue;
        else if(val < SkySlider.minValue)
            val = SkySlider.minValue;
        SkySlider.value = val;
    }

    public void OnSkySliderChange()
    {
        SkySliderInput.text = SkySlider.value.ToString();
        // Sets only the local yaw; the local x and z angles become zero.
        sphere.transform.localEulerAngles = new Vector3(0, SkySlider.value, 0);

    }

}
