/*
 * Drives a settings panel for quality level, light brightness and the rotation of a directional
 * light. Quality toggles are named by level index, "0" to "3". The selected name picks a
 * description text and, on apply, is parsed into the level passed to QualitySettings, while Update
 * disables the apply button when that level is already current. Each slider has a paired input
 * field: the field handlers parse, round or clamp the text and set the slider, and the slider
 * handlers copy the value back into the field and change the lights. The sun and house handlers
 * rotate the light cached in Start, so Start must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ModelPanelSetup : MonoBehaviour
{
    [SerializeField]
    private Button acceptQualitySettingsButton;
    [SerializeField]
    private ToggleGroup qualityToggle;
    [SerializeField]
    private Text qualityDetailsText;

    [SerializeField]
    private Slider brightSlider;
    [SerializeField]
    private InputField brightInputField;
    [SerializeField]
    private Slider sunSlider;
    [SerializeField]
    private InputField sunInputField;
    [SerializeField]
    private Slider houseSlider;
    [SerializeField]
    private InputField houseInputField;

    private Light[] lights;
    /// <summary>
    /// Found by name once in Start; the sun and house handlers read and write its rotation.
    /// </summary>
    private GameObject lt;

    /// <summary>
    /// One description per quality level, matched to the toggle names "0" to "3" in OnEnable and
    /// OnQualityToggleChange.
    /// </summary>
    private string simpleText = "Textures: Half Scale" +
                                "\n\nShadows: Off" +
                                "\n\nShadow Quality: N/A" +
                                "\n\nAntiAliasing: Off";
    private string basicText = "Textures: Full Scale" +
                                "\n\nShadows: On" +
                                "\n\nShadow Quality: Low" +
                                "\n\nAntiAliasing: Off";
    private string beautifulText = "Textures: Full Scale" +
                                   "\n\nShadows: On" +
                                   "\n\nShadow Quality: High" +
                                   "\n\nAntiAliasing: 2x";
    private string fantasticText = "Textures: Full Scale" +
                                   "\n\nShadows: On" +
                                   "\n\nShadow Quality: High" +
                                   "\n\nAntiAliasing: 4x";

    // Start is called before the first frame update
    void Start()
    {
        lights = FindObjectsOfType<Light>();
        lt = GameObject.Find("Directional light");
    }

    // Update is called once per frame
    void Update()
    {
        // Parses the active toggle's name as a level and compares it with the current one, so the
        // button is disabled while the chosen level is already applied and enabled once another is
        // picked.
        if(qualityToggle.IsActive())
        {
            if(QualitySettings.GetQualityLevel() == int.Parse(qualityToggle.ActiveToggles().FirstOrDefault().name))
                acceptQualitySettingsButton.interactable = false;
            else
                acceptQualitySettingsButton.interactable = true;
        }
    }

    void OnEnable()
    {
        // Shows the description of the current level each time the panel is enabled; levels above
        // 3 leave the previous text in place.
        if(QualitySettings.GetQualityLevel() == 0)
            qualityDetailsText.text = simpleText;
        else if(QualitySettings.GetQualityLevel() == 1)
            qualityDetailsText.text = basicText;
        else if(QualitySettings.GetQualityLevel() == 2)
            qualityDetailsText.text = beautifulText;
        else if(QualitySettings.GetQualityLevel() == 3)
            qualityDetailsText.text = fantasticText;
    }

    public void OnQualityToggleChange()
    {
        if(qualityToggle.IsActive())
        {
            if(qualityToggle.ActiveToggles().FirstOrDefault().name == "0")
                qualityDetailsText.text = simpleText;
            else if(qualityToggle.ActiveToggles().FirstOrDefault().name == "1")
                qualityDetailsText.text = basicText;
            else if(qualityToggle.ActiveToggles().FirstOrDefault().name == "2")
                qualityDetailsText.text = beautifulText;
            else if(qualityToggle.ActiveToggles().FirstOrDefault().name == "3")
                qualityDetailsText.text = fantasticText;
        }
    }

    IEnumerator qualitySwitch(int qual)
    {
        // Passing true also applies the costly changes, such as anti-aliasing, at once; the
        // coroutine then yields a single frame.
        QualitySettings.SetQualityLevel(qual, true);

        yield return null;
    }

    public void applyQualitySettings()
    {
        // The active toggle's name is the level, e.g. toggle "2" switches to level 2.
        StartCoroutine( qualitySwitch(int.Parse( qualityToggle.ActiveToggles().FirstOrDefault().name)));
    }

    public void onBrightSliderInputChange()
    {
        float val = float.Parse(brightInputField.text);
        // Rounds to one decimal, e.g. 1.26 gives RoundToInt(12.6) = 13, then 13 / 10 = 1.3; only
        // the lower bound is checked here.
        val = Mathf.RoundToInt(val * 10) / 10.0f;
        if(val < brightSlider.minValue)
            val = brightSlider.minValue;
        brightSlider.value = val;
    }

    public void onBrightSliderChange()
    {
        brightInputField.text = brightSlider.value.ToString();

        // Uses the light named "Directional light" when it exists; otherwise every light found at
        // this moment gets the brightness, not the array cached in Start.
        if(GameObject.Find("Directional light"))
            GameObject.Find("Directional light").GetComponent<Light>().intensity = brightSlider.value;
        else
        {
            Light[] lights = FindObjectsOfType<Light>();
            foreach(Light l in lights)
            {
                l.intensity = brightSlider.value;
            }
        }
    }

        public void onSunSliderInputChange()
        {
            float val = float.Parse(sunInputField.text);
            // Clamps the typed value to both slider bounds before setting it.
            if(val < sunSlider.minValue)
                val = sunSlider.minValue;
            else if(val > sunSlider.maxValue)
                val = sunSlider.maxValue;
            sunSlider.value = val;
        }
        
        public void onSunSliderChange()
        {
            Vector3 rotEuler = lt.transform.eulerAngles;
            Vector3 euler;
    
            // The z reading decides how the slider maps to x: above 170 the value is used as is,
            // otherwise it is mirrored about 180, e.g. slider 30 with z at 0 gives x = 150.
            if(rotEuler.z > 170)
                euler = new Vector3(sunSlider.value, rotEuler.y, rotEuler.z);
            else
                euler = new Vector3(180 - sunSlider.value, rotEuler.y, rotEuler.z);
            lt.transform.eulerAngles = euler;
            sunInputField.text = sunSlider.value.ToString();
        }

        public void onHouseSliderInputChange()
        {
            // Same clamping to both bounds as the sun field, here for the yaw slider.
            float val = float.Parse(houseInputField.text);
            if(val < houseSlider.minValue)
                val = houseSlider.minValue;
            else if(val > houseSlider.maxValue)
                val = houseSlider.maxValue;
            
            houseSlider.value = val;
        }
        
        public void onHouseSliderChange()
        {
            houseInputField.text = houseSlider.value.ToString();
            Vector3 rotEuler = lt.transform.eulerAngles;
            // Only y (yaw) is replaced; the x set by the sun slider and z are kept as read.
            Vector3 euler = new Vector3(rotEuler.x, houseSlider.value, rotEuler.z);
            lt.transform.eulerAngles = euler;
        }
}
