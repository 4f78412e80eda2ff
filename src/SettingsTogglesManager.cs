using System.Linq;
using UnityEngine;
using UnityEngine.VR;
using UnityEngine.UI;
using Assets.Scripts.UI;
public class SettingsTogglesManager : MonoBehaviour
{
    [SerializeField] private ToggleGroup SpeedToggleGroup; //rotation speed toggles
    [SerializeField] private Toggle[] _speedToggles;       //need these here for starup toggle positions
 
    /// <summary>
    /// Saves the name of the active speed toggle and sets the speed it names; throws if no toggle
    /// is on.
    /// </summary>
    public void setSpeedSetting()
    {
        Debug.Log(SpeedToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
        SpeedMenu.speedToggleSetting = SpeedToggleGroup.ActiveToggles().FirstOrDefault().name.ToString();
        SpeedMenu.navigationSpeed = SpeedMenu.speedValues[int.Parse(SpeedMenu.speedToggleSetting)];
        FindObjectOfType<MainMenuManager>().showPanel("MainMenuPanel");
    }
    // Start is called before the first frame update
    void Start()
    {
        // Turns on the toggle whose name matches the saved setting and turns off the rest.
        foreach (var toggle in _speedToggles) {
            if (toggle.name.ToString() == SpeedMenu.speedToggleSetting.ToString()) {
                toggle.isOn = true;
            }
            else {
                toggle.isOn = false;
            }
        }
    }
}
