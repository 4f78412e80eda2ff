/*
 * Shows and hides a light-intensity help panel and tracks its state in bHelpOpen. Update uses that
 * flag to close the panel on the next left-button press or touch while it is open.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using UnityEngine.XR;
using UnityEngine.UI;

public class LightingHelpMenus : MonoBehaviour {

    [SerializeField] private Button LightIntensityHelp;
    [SerializeField] private GameObject LightIntensityHelpMenu;
    [SerializeField] private Button LightIntensityCloseHelp;

    private bool bHelpOpen = false;

    public void showHeightHelp()
    {
        LightIntensityHelpMenu.SetActive(true);
        bHelpOpen = true;
    }
    
    public void hideHeightHelp()
    {
        LightIntensityHelpMenu.SetActive(false);
        bHelpOpen = false;
    }

    private void Update()
    {
        // The press can land anywhere, including on the panel itself.
        if(Input.GetMouseButtonDown(0) && bHelpOpen==true)
        {
            LightIntensityHelpMenu.SetActive(false);
            bHelpOpen = false;
        }
    }
}
