/*
 * Lets the user pick one of four navigation speeds and stores the choice in the "speed"
 * PlayerPrefs key and in a static cache. The static navigationSpeed property loads the saved value
 * on its first read and saves on every write, so other code can read it without a SpeedMenu in the
 * scene. Start maps the stored value to the first preset at or above it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class SpeedMenu : MonoBehaviour
{

    [SerializeField]
    private Text Speed;
    [SerializeField]
    private Button SpeedSelect;
    [SerializeField]
    private ToggleGroup SpeedToggleGroup;
    [SerializeField]
    private UnityEngine.UI.Toggle[] _speedToggles;

    private static float defaultSpeed = 2;
    public static string speedToggleSetting = "0";
    private string speedSelectText = string.Empty;

    /// <summary>
    /// Each index matches speedTextEntry and the toggle names "0" to "3".
    /// </summary>
    public static float[] speedValues = new float[] { 1, 2, 7, 15 };
    private string[] speedTextEntry = new string[]
    {
            "Very Slow",
            "Slow",
            "Fast",
            "Very Fast"
    };
    /// <summary>
    /// -1 means nothing has been loaded yet; if the stored speed were exactly -1, the getter would
    /// read it from prefs again on every call.
    /// </summary>
    private static float _navigationSpeed = -1;

    public void setSpeedSetting(string name)
    {
        Debug.Log(SpeedToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
        speedToggleSetting = SpeedToggleGroup.ActiveToggles().FirstOrDefault().name.ToString();

        // Set the current speed button text.
        if (speedToggleSetting == "0")
        {
            speedSelectText = speedTextEntry[0];
            navigationSpeed = speedValues[0];
        }
        else if (speedToggleSetting == "1")
        {
            speedSelectText = speedTextEntry[1];
            navigationSpeed = speedValues[1];
        }
        else if (speedToggleSetting == "2")
        {
            speedSelectText = speedTextEntry[2];
            navigationSpeed = speedValues[2];
        }
        else
        {
            // Any toggle name other than "0" to "2" selects the fastest speed.
            speedSelectText = speedTextEntry[3];
            navigationSpeed = speedValues[3];
        }
        updatePlayerPrefSpeed(navigationSpeed);
        SpeedSelect.GetComponentInChildren<Text>().text = speedSelectText;

        FindObjectOfType<MainMenuManager>().showPanel(name);
    }
    public static float navigationSpeed
    {
        get {
            //Checks inital speed setting. If there is no value in prefs from before, a defaultSpeed will be checked. 
            if (_navigationSpeed == -1)
            {
                float speed = PlayerPrefs.HasKey("speed") ?
                    PlayerPrefs.GetFloat("speed") : defaultSpeed;
                _navigationSpeed = speed;
                return speed;
            } else
            {
                return _navigationSpeed;
            }
        }
        set { updatePlayerPrefSpeed(value); _navigationSpeed = value; }
    }


    // Use this for initialization
    void Start()
    {
        Speed.text = (navigationSpeed = PlayerPrefs.HasKey("speed") ?
            PlayerPrefs.GetFloat("speed") : defaultSpeed).ToString();

        updatePlayerPrefSpeed(navigationSpeed);
        // A speed selects the first preset it does not exceed. For example, 1.5 selects "Slow", 5
        // selects "Fast", and anything above 7, such as 20, selects "Very Fast".
        if (navigationSpeed <= speedValues[0])
        {
            speedToggleSetting = "0";
            speedSelectText = speedTextEntry[0];
            _speedToggles[0].isOn = true;
        }
        else if (navigationSpeed <= speedValues[1])
        {
            speedToggleSetting = "1";
            speedSelectText = speedTextEntry[1];
            _speedToggles[1].isOn = true;
        }
        else if (navigationSpeed <= speedValues[2])
        {
            speedToggleSetting = "2";
            speedSelectText = speedTextEntry[2];
            _speedToggles[2].isOn = true;
        }
        else
        {
            speedToggleSetting = "3";
            speedSelectText = speedTextEntry[3];
            _speedToggles[3].isOn = true;
        }
        SpeedSelect.GetComponentInChildren<Text>().text = speedSelectText;
    }

    //Resets the user settings to the default.
    public void resetToDefault()
    {
        Speed.text = defaultSpeed.ToString();
        // Only the label, the cache and the prefs change; the toggles and the select button's text
        // stay as they are.
        _navigationSpeed = defaultSpeed;
        updatePlayerPrefSpeed(defaultSpeed);
    }

    private static void updatePlayerPrefSpeed(float speed)
    {
        PlayerPrefs.SetFloat("speed", speed);
        PlayerPrefs.Save();
    }
}
