using UnityEngine;
using UnityEngine.UI;

public class ConfirmSelectionMenu : MonoBehaviour {
    public static bool ConfirmOn = false;
    /// <summary>
    /// madeSelection releases a waiting coroutine, and ConfirmOn carries the choice.
    /// </summary>
    public static bool madeSelection;
    public static bool dontShowAgain;
    [SerializeField] GameObject toggleCheck;

    public ConfirmSelectionMenu () {

    }

    public void CancelButton () {
        //close the canvas and set confirm to false
        madeSelection = true;
        ConfirmOn = false;
    }

    public void ConfirmButton () {
        //close the canvas and set confirm to true
        madeSelection = true;
        ConfirmOn = true;
    }

    public void DontShowToggle () {
        //set whether or not we need to show this menu next time
        dontShowAgain = toggleCheck.gameObject.GetComponent<Toggle> ().isOn;
        Debug.Log (dontShowAgain);
    }

}
