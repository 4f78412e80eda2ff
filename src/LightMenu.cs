/*
 * Lets the player choose one of four lighting levels, stores the intensity in PlayerPrefs under
 * "light" and applies it to the scene's lights. Start selects the toggle and label that match the
 * stored value. setLightSetting maps the active toggle's name to an intensity, saves it and calls
 * updateLight. updateLight sets the intensity on the object named "Directional light" if it
 * exists, and otherwise on every light found.
 */
using UnityEngine.UI;
using System.Linq;
using UnityEngine;
using Assets.Scripts.UI;

public class LightMenu : MonoBehaviour {

	[SerializeField] private Button LightSelect;
	[SerializeField] private ToggleGroup LightToggleGroup;

	[SerializeField] private Toggle[] _lightToggles;

	private string lightSelectText = string.Empty;
	private string[] lightTextEntry = { "Dark", "Medium Dark", "Medium Bright", "Bright" };
	private float[] lightValues = { 0, .7f, 1.4f, 2f };
	private static float defaultLight = .7f;
	public static string lightToggleSetting = "0";

	/// <summary>
	/// Each read goes back to PlayerPrefs and falls back to 0.7 when the key is missing; each write
	/// saves at once.
	/// </summary>
	public static float lightSetting
	{
		get
		{
			return PlayerPrefs.HasKey("light") ? PlayerPrefs.GetFloat("light") : defaultLight;
		}
		set
		{
			updatePlayerPrefLight(value);
		}
	}

	void Start ()
	{
		// The stored value selects the first level it does not exceed, so 1.0 shows "Medium
		// Bright" and anything over 1.4 shows "Bright".
		if (lightSetting <= lightValues[0])
		{
			lightToggleSetting = "0";
			lightSelectText = lightTextEntry[0];
			_lightToggles[0].isOn = true;
		}

		else if (lightSetting <= lightValues[1])
		{
			lightToggleSetting = "1";
			lightSelectText = lightTextEntry[1];
			_lightToggles[1].isOn = true;
		}

		else if (lightSetting <= lightValues[2])
		{
			lightToggleSetting = "2";
			lightSelectText = lightTextEntry[2];
			_lightToggles[2].isOn = true;
		}

		else
		{
			lightToggleSetting = "3";
			lightSelectText = lightTextEntry[3];
			_lightToggles[3].isOn = true;
		}

		LightSelect.GetComponentInChildren<Text>().text = lightSelectText;

		// Writing the value back stores the 0.7 default on the first run, when the key did not
		// exist yet.
		updatePlayerPrefLight(lightSetting);
	}

	static void updateLight()
	{
		Light[] lights = FindObjectsOfType<Light>();
		// With more than two lights in the scene the Light on the main camera is switched off,
		// otherwise on; Camera.main must carry a Light component.
		if(lights.Length > 2)
		{
			Camera.main.GetComponent<Light>().enabled = false;
		}
		else
		{
			Camera.main.GetComponent<Light>().enabled = true;
		}
		if(GameObject.Find("Directional light"))
		{
            GameObject.Find("Directional light").GetComponent<Light>().intensity = lightSetting;
		}
        else
		{
        	foreach (Light l in lights)
            	{
                l.intensity = lightSetting;
            	} 
		}
	}


	public void setLightSetting(string name)
	{
		Debug.Log(LightToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
		// One toggle must be active, because a null from FirstOrDefault fails on .name. Names "0"
		// to "2" pick their level, and any other name gives "Bright" at 2.
		lightToggleSetting = LightToggleGroup.ActiveToggles().FirstOrDefault().name.ToString();

		if (lightToggleSetting == "0")
		{
			lightSelectText = lightTextEntry[0];
            lightSetting = lightValues[0];
		}

		else if (lightToggleSetting == "1")
		{
			lightSelectText = lightTextEntry[1];
            lightSetting = lightValues[1];
		}

		else if (lightToggleSetting == "2")
		{
			lightSelectText = lightTextEntry[2];
            lightSetting = lightValues[2];
		}

		else
		{
			lightSelectText = lightTextEntry[3];
            lightSetting = lightValues[3];
		}

		updatePlayerPrefLight(lightSetting);
		updateLight();

		LightSelect.GetComponentInChildren<Text>().text = lightSelectText;

		FindObjectOfType<MainMenuManager>().showPanel(name);
	}
	static void updatePlayerPrefLight(float llightSetting)
     {
     	PlayerPrefs.SetFloat("light", llightSetting);
         PlayerPrefs.Save();
    }

     public void nextMenu()
     {
     	gameObject.SetActive(true);
     }

	 public void resetToDefault()
	 {
		// Only the stored value returns to 0.7; the toggles, the label and the scene lights keep
		// their state until Start or setLightSetting runs.
		lightSetting = defaultLight;
		lightSetting.ToString();
	     updatePlayerPrefLight(defaultLight);
	 }


}
