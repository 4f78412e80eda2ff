/*
 * Lets the user adjust the scene's "Directional light" with three sliders and matching input
 * fields: brightness sets intensity, sun sets the x rotation and house the y rotation. Start fills
 * the fields from the light, or sets default slider values when it is missing. It keeps the
 * starting values so cancelSettings can restore them. Each field handler clamps its number and
 * writes its slider, and each slider handler writes back to its field and the light.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class LightSelection : MonoBehaviour
{

    [SerializeField]
    private Slider _brightSlider;
    [SerializeField]
    private Slider _sunSlider;
    [SerializeField]
    private Slider _houseSlider;

    [SerializeField]
    private InputField brightInputField;
    [SerializeField]
    private InputField sunInputField;
    [SerializeField]
    private InputField houseInputField;

    /// <summary>
    /// Holds intensity in x, the x rotation in y and the y rotation in z, matching the order
    /// cancelSettings restores them.
    /// </summary>
    private Vector3 holdLightSettings;
    private GameObject light;

    // Use this for initialization
    void Start () {
        if (GameObject.Find ("Directional light")) {
            light = GameObject.Find ("Directional light");
            Debug.Log (light.GetComponent<Light>().intensity + "  " + light.transform.eulerAngles.x + "  " + light.transform.eulerAngles.y);
            brightInputField.text = light.GetComponent<Light>().intensity.ToString();
            houseInputField.text = light.transform.eulerAngles.y.ToString();
            sunInputField.text = light.transform.eulerAngles.x.ToString();
        } else {

            // With no directional light, the sliders get defaults of 0.7, 0 and 0. cancelSettings
            // restores nothing in this case.
            _brightSlider.value = 0.7f;
            _sunSlider.value = 0f;
            _houseSlider.value = 0f;
        }
        holdLightSettings.x = _brightSlider.value;
        holdLightSettings.y = _sunSlider.value;
        holdLightSettings.z = _houseSlider.value;
        // Start sets no slider when the light exists, so the light's own values are kept instead.
        if (light)
            holdLightSettings = new Vector3(light.GetComponent<Light>().intensity, light.transform.eulerAngles.x, light.transform.eulerAngles.y);
    }

    public void cancelSettings() {
        if (light) {
            light.GetComponent<Light>().intensity = holdLightSettings.x;
            light.transform.eulerAngles = new Vector3(holdLightSettings.y, holdLightSettings.z, light.transform.eulerAngles.z);
        }
        FindObjectOfType<MainMenuManager>().hide();
    }

    public void acceptSettings() {
        FindObjectOfType<MainMenuManager>().hide();
    }
  
    public void onBrightSliderInputChange() {
        float brightness = float.Parse(brightInputField.text);
        // Rounds to a whole number, so "2.6" becomes 3. Text that is not a number makes
        // float.Parse throw before the slider changes.
        brightness = Mathf.Round(brightness);
        if (brightness < _brightSlider.minValue) {
            brightness = _brightSlider.minValue;
        }
        _brightSlider.value = brightness;
    }

    public void onBrightSliderChange() {
        brightInputField.text = _brightSlider.value.ToString();

        if (GameObject.Find("Directional light")) {
            GameObject.Find("Directional light").GetComponent<Light>().intensity = _brightSlider.value;
        } else {
            // Without the directional light, every Light in the scene gets the slider's intensity.
            Light[] lights = FindObjectsOfType<Light>();
            foreach (Light light in lights) {
                light.intensity = _brightSlider.value;
            }
        }
    }
    
    public void onSunSliderInputChange() {
        float sun = float.Parse(sunInputField.text);
        // Rounds like brightness, then clamps to both ends of the slider's range.
        sun = Mathf.Round(sun);
        if (sun < _sunSlider.minValue) {
            sun = _sunSlider.minValue;
        } else if (sun > _sunSlider.maxValue) {
            sun = _sunSlider.maxValue;
        }
        _sunSlider.value = sun;
    }

    public void onSunSliderChange() {
        GameObject go = GameObject.Find("Directional light");
        if (go) {
            Vector3 euler = go.transform.eulerAngles;
            // With z above 170, x takes the slider value directly. Otherwise it is mirrored:
            // slider 30 with z at 0 gives x = 150.
            if (euler.z > 170) {
                euler = new Vector3(_sunSlider.value, euler.y, euler.z);
            }
            else {
                euler = new Vector3(180 - _sunSlider.value, euler.y, euler.z);
            }
            go.transform.eulerAngles = euler;
        }
        sunInputField.text = _sunSlider.value.ToString();
    }

    public void onHouseSliderInputChange() {
        // Unlike the other two fields, this value is not rounded; it is only clamped to the
        // slider's range.
        float house = float.Parse(houseInputField.text);
        if (house < _houseSlider.minValue) {
            house = _houseSlider.minValue;
        } else if (house > _houseSlider.maxValue) {
            house = _houseSlider.maxValue;
        }
        _houseSlider.value = house;
    }

    public void onHouseSliderChange() {
        houseInputField.text = _houseSlider.value.ToString();
        GameObject go = GameObject.Find("Directional light");
        // The field is updated even when there is no light to rotate.
        if (!go)
            return;
        Vector3 euler = go.transform.eulerAngles;
        go.transform.eulerAngles = new Vector3(euler.x, _houseSlider.value, euler.z);
    }
}
