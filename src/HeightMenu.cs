/*
 * Lets the player pick an eye height from three presets or measure one, and labels the
 * HeightSelect button with the choice. The value is kept in the static height field and in
 * PlayerPrefs under "height". Start maps the stored height back onto a toggle. setHeightSetting
 * turns the active toggle's name into a height. setCurrentHeight measures a height by casting a
 * ray straight down from MainMenuManager.holdCameraPosition.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Assets.Scripts.UI;

public class HeightMenu : MonoBehaviour {

    private string heightSelectText = string.Empty;

    [SerializeField] private Button HeightSelect;
    [SerializeField] private ToggleGroup HeightToggleGroup;

	[SerializeField] private Toggle[] _heightToggles;

	private float defaultHeight = 1.727f;

    public static float height;

    public static string heightToggleSetting = "0";
    /// <summary>
    /// Heights in metres for the first three labels in heightTextEntry; the fourth label, "Set
    /// Current Height", has no preset and is served by setCurrentHeight instead.
    /// </summary>
    private float[] heightValues = { 0.813f, 1.422f, 1.727f };
    private string[] heightTextEntry = { "2\' 8\" (Infant Height)", "4\' 8\" (Railing Height)", "5\' 8\" (Average Adult)", "Set Current Height" };

    public void setHeightSetting(string name) {

        Debug.Log(HeightToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
        // Toggles are named "0" to "3", and any other name also falls to the measuring branch. At
        // least one toggle in the group must be on, since First throws on an empty sequence.
        heightToggleSetting = HeightToggleGroup.ActiveToggles().First().name.ToString();

        if (heightToggleSetting == "0")
		{
			heightSelectText = (heightTextEntry[0]);
            height = heightValues[0];
		}
        else if (heightToggleSetting == "1")
		{
			heightSelectText = (heightTextEntry[1]);
            height = heightValues[1];
		}
        else if (heightToggleSetting == "2")
        {
			heightSelectText = (heightTextEntry[2]);
            height = heightValues[2];
		}
        else
		{
			heightSelectText = (heightTextEntry[3]);
            // setCurrentHeight overwrites heightSelectText with the measured value, so that label
            // is the one shown on the button.
            setCurrentHeight();
		}

        updatePlayerPrefHeight(height);
        HeightSelect.GetComponentInChildren<Text>().text = heightSelectText;

        FindObjectOfType<MainMenuManager>().showPanel(name);
    }
	// Use this for initialization
	void Start ()
    {
        height = PlayerPrefs.HasKey("height") ? PlayerPrefs.GetFloat("height") : defaultHeight;

        updatePlayerPrefHeight(height);

        // A stored height selects the first preset it does not exceed, so 1.0 selects toggle "1"
        // and 1.9 selects toggle "3".
        if(height <= heightValues[0])
        {
            heightToggleSetting = "0";
            heightSelectText = heightTextEntry[0];
            _heightToggles[0].isOn = true;
        }
        else if(height <= heightValues[1])
        {
            heightToggleSetting = "1";
            heightSelectText = heightTextEntry[1];
            _heightToggles[1].isOn = true;
        }
        else if (height <= heightValues[2])
        {
            heightToggleSetting = "2";
            heightSelectText = heightTextEntry[2];
            _heightToggles[2].isOn = true;
        }
        else
        {
            heightToggleSetting = "3";
            heightSelectText = heightTextEntry[3];
            _heightToggles[3].isOn = true;
        }

        HeightSelect.GetComponentInChildren<Text>().text = heightSelectText;
    }

    void setDefaultHeight()
    {
        // Stores the second preset, 1.422, not defaultHeight.
        updatePlayerPrefHeight(heightValues[1]);
    }


    public static void updatePlayerPrefHeight(float hHeight)
    {
        PlayerPrefs.SetFloat("height", hHeight);
        height = hHeight;
    }

    public void setCurrentHeight()
    {
        RaycastHit hit;


        Ray ray = new Ray(MainMenuManager.holdCameraPosition, -Vector3.up);
       if (Physics.Raycast(ray, out hit, 1000))
        {
            height = hit.distance;
            Debug.Log(hit.distance);
            // Readings under half a metre are raised to 0.5. A ray that hits nothing within 1000
            // units leaves the height at 1000, which the label below shows as 3280 ft.
            if(hit.distance < 0.5)
            {
                height = 0.5f;   
            }
        }
        else
        {
            height = 1000;
        }

        // Rounds to one decimal place, so a hit at 1.73 is stored as 1.7.
        height = Mathf.Round(height*10)/10;
        // Multiplying by 3.28 turns metres into feet, for example 1.7 m gives "Current Height: 5.6
        // ft".
        heightSelectText = "Current Height: " + (Mathf.Round(height *10 * 3.28f)/10).ToString() + " ft";

        updatePlayerPrefHeight(height);
    }


    void updatePlayerPrefHeight(string hHeight)
    {
        PlayerPrefs.SetString("height", hHeight);
        PlayerPrefs.Save();
    }
}
