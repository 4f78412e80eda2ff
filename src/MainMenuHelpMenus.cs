/*
 * Shows four help signs, one per button, and hides them either through their own hide methods or
 * on any primary click or tap while a sign is open. The shared bHelpOpen flag records that some
 * sign was opened, and Update checks it each frame to hide all four signs at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

// This script shows and hides the help menus of the main menu

public class MainMenuHelpMenus: MonoBehaviour
{
    /// <summary>
    /// One flag covers all four signs, so any show call sets it and any hide call clears it,
    /// whichever sign is involved.
    /// </summary>
    private bool bHelpOpen;                         // true if a help window is open
    // Height Help
    [SerializeField]
    private Button HeightHelp;
    /// <summary>
    /// The four menu objects must be assigned in the inspector, since Update deactivates all of
    /// them whenever the flag is set.
    /// </summary>
    [SerializeField]
    private GameObject HeightHelpMenu;              // Asset for when the Height Help sign is pressed
    [SerializeField]
    private Button HeightCloseHelp;              // Asset of the button for closing the Height Help sign
    // Mode Help
    [SerializeField]
    private Button ModeHelp;
    [SerializeField]
    private GameObject ModeHelpMenu;                // Asset for when the Mode Help sign is pressed
    [SerializeField]
    private Button ModeCloseHelp;              // Asset of the button for closing the Mode Help sign
    // Speed Help
    [SerializeField]
    private Button SpeedHelp;
    [SerializeField]
    private GameObject SpeedHelpMenu;               // Asset for when the Speed Help sign is pressed
    [SerializeField]
    private Button SpeedCloseHelp;              // Asset of the button for closing the Speed Help sign
    // Navigation Help
    [SerializeField]
    private Button NavigationHelp;
    [SerializeField]
    private GameObject NavigationHelpMenu;          // Asset for when the Navigation Help sign is pressed
    [SerializeField]
    private Button NavigationCloseHelp;              // Asset of the button for closing the Navigation Help sign

    // Call this function to show the help menu for the height sign
    public void showHeightHelp()
    {
        // Show the sign asset and change the status to a help window being open
        HeightHelpMenu.SetActive(true);
        bHelpOpen = true;
    }

    // Call this function to show the help menu for the mode sign
    public void showModeHelp()
    {
        // Show the sign asset and change the status to a help window being open
        ModeHelpMenu.SetActive(true);
        bHelpOpen = true;
    }

    // Call this function to show the help menu for the speed sign
    public void showSpeedHelp()
    {
        // Show the sign asset and change the status to a help window being open
        SpeedHelpMenu.SetActive(true);
        bHelpOpen = true;
    }

    // Call this function to show the help menu for the navigation sign
    public void showNavigationHelp()
    {
        // Show the sign asset and change the status to a help window being open
        NavigationHelpMenu.SetActive(true);
        bHelpOpen = true;
    }

    // Call this function to hide the help menu for the height sign
    public void hideHeightHelp()
    {
        // Hide the sign asset and change the status to no help window being open
        HeightHelpMenu.SetActive(false);
        // This clears the shared flag even if another sign is still shown; after that, Update no
        // longer hides that sign on click.
        bHelpOpen = false;
    }

    // Call this function to hide the help menu for the Mode sign
    public void hideModeHelp()
    {
        // Hide the sign asset and change the status to no help window being open
        ModeHelpMenu.SetActive(false);
        bHelpOpen = false;
    }

    // Call this function to hide the help menu for the Speed sign
    public void hideSpeedHelp()
    {
        // Hide the sign asset and change the status to no help window being open
        SpeedHelpMenu.SetActive(false);
        bHelpOpen = false;
    }

    // Call this function to hide the help menu for the Navigation sign
    public void hideNavigationHelp()
    {
        // Hide the sign asset and change the status to no help window being open
        NavigationHelpMenu.SetActive(false);
        bHelpOpen = false;
    }

    // Function for handling when a help menu sign has been pressed after being instantiated, it is set to be active
    // Because the size of them makes it hard to read the button for closing it
    private void Update()
    {
        // If a button has been pressed after a help window has been made active
        if(Input.GetMouseButtonDown(0) && bHelpOpen)
        {
            // Hide all signs
            HeightHelpMenu.SetActive(false);
            ModeHelpMenu.SetActive(false);
            SpeedHelpMenu.SetActive(false);
            // All four are deactivated whichever one was opened; SetActive(false) on a sign that
            // is already hidden has no effect.
            NavigationHelpMenu.SetActive(false);
            // Set the status to a help window not being open
            bHelpOpen = false;
        }
    }
}
