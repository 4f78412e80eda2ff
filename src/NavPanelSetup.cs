/*
 * Keeps a navigation panel's controls in step. The move-mode toggle group enables the height
 * controls only for the modes named "1" and "2". The height and speed sliders each mirror a paired
 * input field, and the walk and run buttons set preset speeds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NavPanelSetup : MonoBehaviour
{
    [SerializeField]
    private Button setLocationButton;
    [SerializeField]
    public ToggleGroup toggleMoveMode;
    [SerializeField]
    private Slider heightSlider;
    [SerializeField]
    private InputField heightInputField;
    [SerializeField]
    private Slider speedSlider;
    [SerializeField]
    private InputField speedInputField;
    [SerializeField]
    private Button setWalkSpeedButton;
    [SerializeField]
    private Button setRunSpeedButton;

    public void onMoveModeToggleChange()
    {
        if(toggleMoveMode.ActiveToggles().FirstOrDefault().name.ToString() == "1" ||
            toggleMoveMode.ActiveToggles().FirstOrDefault().name.ToString() == "2")
        {
            heightSlider.interactable = true;
            heightInputField.interactable = true;
        }

        else
        {
            heightSlider.interactable = false;
            heightInputField.interactable = false;
        }
    }

    public void OnHeightSliderChange()
    {
        heightInputField.text = heightSlider.value.ToString();
    }

    public void OnHeightSliderInputChange()
    {
        float val = float.Parse(heightInputField.text);
        // Rounds to two decimals, e.g. 1.236 gives 124 / 100 = 1.24, and checks only the lower
        // bound; the speed field handler follows the same rule.
        val = Mathf.RoundToInt(val * 100) / 100.0f;
        if(val < heightSlider.minValue)
            val = heightSlider.minValue;
        heightSlider.value = val;
    }

    public void setWalkSpeed()
    {
        // Presets set the slider rather than the field; OnSpeedSliderChange is what copies a
        // slider value into the field.
        speedSlider.value = 2;
    }

    public void setRunSpeed()
    {
        speedSlider.value = 7;
    }

    public void OnSpeedSliderInputChange()
    {
        float val = float.Parse(speedInputField.text);
        val = Mathf.RoundToInt(val * 100) / 100.0f;
        if(val < speedSlider.minValue)
            val = speedSlider.minValue;
        speedSlider.value = val;
    }

    public void OnSpeedSliderChange()
    {
        speedInputField.text = speedSlider.value.ToString();
    }
}
