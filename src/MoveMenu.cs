/*
 * Keeps the movement mode in step across a toggle group, the label of the mode button and the
 * "moveMode" PlayerPrefs key. Start reads the saved string and turns on the matching toggle.
 * setModeSetting reads the active toggle's name, saves the mode and then shows a named panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI;

public class MoveMenu : MonoBehaviour
{

    [SerializeField]
    private Button ModeSelect;
    [SerializeField]
    private ToggleGroup ModeToggleGroup;
    [SerializeField]
    private UnityEngine.UI.Toggle[] _modeToggles;

    private MoveMode currentMoveMode;

    /// <summary>
    /// Holds the name of the last active toggle; the toggles are expected to be named "0", "1" and
    /// "2".
    /// </summary>
    public static string modeToggleSetting = "0";
    private string modeSelectText = string.Empty;
    private string[] modeTextEntry = new string[]
    {
            "Fly - No Collisions",
            "Walk - No Wall Collisions",
            "Walk - With Wall Collisions"
    };

    /// <summary>
    /// A toggle in the group must be on, because the name of FirstOrDefault's result is read. The
    /// parameter names the panel to show afterwards, not the mode.
    /// </summary>
    public void setModeSetting(string name)
    {
        Debug.Log(ModeToggleGroup.ActiveToggles().FirstOrDefault().name.ToString());
        modeToggleSetting = ModeToggleGroup.ActiveToggles().FirstOrDefault().name.ToString();

        // Set the current move mode button text.
        if (modeToggleSetting == "0")
        {
            modeSelectText = modeTextEntry[0];
            setCurrentMode(MoveMode.FLY);
            updatePlayerPrefMoveMode("fly");
        }
        else if (modeToggleSetting == "1")
        {
            modeSelectText = modeTextEntry[1];
            setCurrentMode(MoveMode.GHOST);
            updatePlayerPrefMoveMode("ghost");
        }
        else
        {
            // Any toggle name other than "0" or "1" selects walk.
            modeSelectText = modeTextEntry[2];
            setCurrentMode(MoveMode.WALK);
            updatePlayerPrefMoveMode("walk");
        }
        ModeSelect.GetComponentInChildren<Text>().text = modeSelectText;

        FindObjectOfType<MainMenuManager>().showPanel(name);
    }

    // Use this for initialization
    void Start()
    {
        // An empty or unrecognised saved string falls through to the fly branch, so fly is used on
        // the first run.
        string savedMoveMode = getPlayerPrefMoveMode();
        if (savedMoveMode.Equals("ghost"))
        {
            setCurrentMode(MoveMode.GHOST);
            modeSelectText = modeTextEntry[1];
            _modeToggles[1].isOn = true;
        }
        else if (savedMoveMode.Equals("walk"))
        {
            setCurrentMode(MoveMode.WALK);
            modeSelectText = modeTextEntry[2];
            _modeToggles[2].isOn = true;
        }
        else
        {
            setCurrentMode(MoveMode.FLY);
            modeSelectText = modeTextEntry[0];
            _modeToggles[0].isOn = true;
        }
        ModeSelect.GetComponentInChildren<Text>().text = modeSelectText;
    }

    void setCurrentMode(MoveMode mode)
    {
        currentMoveMode = mode;
        setCurrentModeButton(mode);
    }

    /// <summary>
    /// Switches on the field that setCurrentMode has just set, and saves the same lowercase strings
    /// that setModeSetting uses.
    /// </summary>
    private void setCurrentModeButton(MoveMode mode)
    {
        switch (currentMoveMode)
        {
            case MoveMode.GHOST:
                updatePlayerPrefMoveMode("ghost");
                break;
            case MoveMode.WALK:
                updatePlayerPrefMoveMode("walk");
                break;
            case MoveMode.FLY:
                updatePlayerPrefMoveMode("fly");
                break;
        }
    }

    public static void updatePlayerPrefMoveMode(string mode)
    {
        PlayerPrefs.SetString("moveMode", mode);
        PlayerPrefs.Save();
    }

    public static string getPlayerPrefMoveMode()
    {
        return PlayerPrefs.GetString("moveMode");
    }

    /// <summary>
    /// These numbers are not used as indices: toggles and text entries map to modes through
    /// explicit branches, so index 0 is fly while FLY is 2.
    /// </summary>
    private enum MoveMode
    {
        WALK = 0,
        GHOST = 1,
        FLY = 2,
    };

}
